/*
 * For plain Active Directory, every object's domain DN is the directory's default search context,
 * and the object cache is not consulted.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class AdObjectServices : ObjectServices
    {
        public AdObjectServices(IDirectoryInfo directoryInfo) : base(directoryInfo)
        {
        }

        public override string GetObjectDomainDN(IObjectCache cache)
        {
            return DirectoryInfo.DefaultSearchContext;
        }
    }
}
