/*
 * Finds the domain DN for an object read from a domain or lightweight directory. On a global
 * catalog the domain comes from the object's own DN; otherwise the connection's default search
 * context is used.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class AdObjectServices : ObjectServices
    {
        private readonly IDirectory directory;

        public AdObjectServices(IDirectory directory, IDirectoryInfo directoryInfo)
            : base(directoryInfo)
        {
            this.directory = directory;
        }

        public override string GetObjectDomainDN(IObjectCache cache)
        {
            if (directory.IsGlobalCatalog)
            {
                return cache.Path.DN.DomainDN;
            }
            return DirectoryInfo.DefaultSearchContext;
        }
    }
}
