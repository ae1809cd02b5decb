/*
 * Base for the user, group, computer, domain and foreign principal objects, adding account-name
 * properties read through the inherited SecurityPrincipal view.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.UI 
{
    public class SecurityPrincipalObject : ArsDirectoryObject
    {
        public SecurityPrincipalObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
        }

        public string NTAccountName
        {
            get { return SecurityPrincipal.NTAccountName; }
        }

        public string SamAccountName
        {
            // SamAccountName is backed by the view's LogonName, the same value that subclasses
            // expose as ComputerName, GroupName or LogonName.
            get { return SecurityPrincipal.LogonName; }
            set { SecurityPrincipal.LogonName = value; }
        }

        public override string ToString()
        {
            // Converting the object to text yields its NTAccountName.
            return NTAccountName;
        }
    }
}
