/*
 * Chooses the lookup implementation for the connected directory: it resolves the directory through
 * the locator and returns AdamLookup when the server type is Adam, and ObjectLookup for every
 * other server type.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class LookupFactory : ILookupFactory
    {
        public ILookup Create(IServiceLocator serviceLocator)
        {
            var directory = serviceLocator.Resolve<IDirectory>();
            ServerType type = directory.ServerType;

            switch (type)
            {
                case ServerType.Adam:
                    return serviceLocator.Resolve<AdamLookup>();
                default:
                    return serviceLocator.Resolve<ObjectLookup>();
            }
        }
    }
}
