/*
 * Describes what an operation asked for: its attribute changes and controls. It also holds a
 * source object DN, a new container DN, a new RDN and an attestation review GUID.
 */
using System;
using System.Collections.Generic;
using SybeTixServer;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationRequest
    {
        IEnumerable<IAttributeChangeInfo> AttributeChanges { get; }
        IEnumerable<IControlInfo> Controls { get; }
        string SourceObjectDN { get; }
        string NewContainerDN { get; }
        string NewRDN { get; }
        Guid AttestationReviewGuid { get; }
    }
}
