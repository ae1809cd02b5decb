/*
 * Publishes or unpublishes CRL sequences under an IPublishConfig. The interface has no access
 * modifier, so it is internal.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    interface ICRLPublisher
    {
        IEnumerable<ICRLInfo> Publish(IEnumerable<ICRLInfo> crl, IPublishConfig config);
        IEnumerable<ICRLInfo> Unpublish(IEnumerable<ICRLInfo> crl, IPublishConfig config);
    }
}
