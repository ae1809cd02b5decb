/*
 * A single publishing target. Publish and Unpublish each take and return a certificate sequence.
 * IPublishLocationFactory supplies one per container type.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
    public interface IPublishLocation
    {
        IEnumerable<ICertificate> Publish(IEnumerable<ICertificate> certificates);
        IEnumerable<ICertificate> Unpublish(IEnumerable<ICertificate> certificates);
    }
}
