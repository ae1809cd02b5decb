/*
 * Details of an operation's request: attribute changes, controls, and the source DN, new container
 * DN and new RDN.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationRequest
    {
        IEnumerable<IAttributeChangeInfo> AttributeChanges { get; }

        IEnumerable<IControlInfo> Controls { get; }

        string SourceObjectDN { get; }

        string NewContainerDN { get; }

        string NewRDN { get; }

    }
}
