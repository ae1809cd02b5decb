/*
 * Exposes what a directory service needs: a container DN for AT links, a client session, and
 * request storage configuration.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration
{
    public interface IServiceConfiguration
    {
        string ATLinksContainerDN { get; }

        IEdsClientSession ClientSession { get; }

        IEdsRequestStorageConfiguration RequestStorageConfiguration { get; }
    }
}
