/*
 * Publishes or unpublishes certificate sequences under an IPublishConfig; both calls return
 * certificates. The interface has no access modifier, so it is internal.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Interop;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    interface ICertificatePublisher
    {
        IEnumerable<ICertificate> Publish(IEnumerable<ICertificate> certificates, IPublishConfig config);
        IEnumerable<ICertificate>Unpublish(IEnumerable<ICertificate> certificates, IPublishConfig config);
    }
}
