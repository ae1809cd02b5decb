/*
 * For the ActiveRoles server type, an object's domain DN comes from the edsvaNamingContextDN
 * attribute in that object's own cache.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class ArsObjectServices : ObjectServices
    {
        public ArsObjectServices(IDirectoryInfo directoryInfo) : base(directoryInfo)
        {
        }

        public override string GetObjectDomainDN(IObjectCache cache)
        {
            return (string)cache.GetAttributeValue("edsvaNamingContextDN");
        }
    }
}
