/*
 * Lazily creates the client session object. On first access it builds an object cache for the
 * client session DN taken from RootDSE and has the class factory wrap that cache. Later reads
 * return the same instance.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration
{
    internal class ServiceConfiguration : IServiceConfiguration
    {
        public ServiceConfiguration(IObjectCacheBuilder cacheBuilder, IClassFactory classFactory, IRootDSE rootDSE)
        {
            this.cacheBuilder = cacheBuilder;
            this.classFactory = classFactory;
            this.rootDSE = rootDSE;
        }

        IEdsClientSession IServiceConfiguration.ClientSession
        {
            get
            {
                // The session is built only once per instance, so later reads do not pick up a
                // changed RootDSE value.
                if (clientSession == null)
                {
                    IObjectCache cache = cacheBuilder.Build(rootDSE.EdsaClientSessionDN);
                    clientSession = classFactory.GetEdsClientSession(cache);
                }

                return clientSession;
            }
        }

        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly IClassFactory classFactory;
        private readonly IRootDSE rootDSE;

        private IEdsClientSession clientSession;
    }
}
