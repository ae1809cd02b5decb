/*
 * Finds an object's domain DN by reading its edsvaNamingContextDN attribute from the object cache,
 * with no call to the directory.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class ArsObjectServices : ObjectServices
    {
        public ArsObjectServices(IDirectoryInfo directoryInfo)
            : base(directoryInfo)
        {
        }

        public override string GetObjectDomainDN(IObjectCache cache)
        {
            return (string)cache.GetAttributeValue("edsvaNamingContextDN");
        }
    }
}
