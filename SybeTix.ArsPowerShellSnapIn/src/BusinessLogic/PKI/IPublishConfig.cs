/*
 * Directory publishing settings: container types, CA names, a forest DN, and the Force, Publish
 * and CrossCertificate switches.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    public interface IPublishConfig
    {
        IEnumerable<CAContainerType> Containers { get; }
        IEnumerable<string> CA { get; }
        string ForestDN { get; }
        bool Force { get; }
        bool Publish { get; }
        bool CrossCertificate { get; }
    }
}
