/*
 * Presents a computer entry as an output object whose properties read through several class views
 * of the same cached entry: the computer view for host and operating system data, the user view
 * for account flags and creator SID, the group view for secondary owners, and the base views for
 * name and manager.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsComputerObject : SecurityPrincipalObject
    {
        readonly IUserClass _user;
        readonly IComputerClass _computer;
        readonly IGroupClass _group;

        /// <summary>
        /// All three views are built from the same object cache passed to the base constructor.
        /// </summary>
        public ArsComputerObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            _user = classFactory.GetUser(objectCache);
            _computer = classFactory.GetComputer(objectCache);
            _group = classFactory.GetGroup(objectCache);
        }

        protected IUserClass User { get { return _user; } }
        protected IComputerClass Computer { get { return _computer; } }
        protected IGroupClass Group { get { return _group; } }

        public string ComputerName
        {
            // The computer name is the security principal's logon name from the base class.
            get { return SecurityPrincipal.LogonName; }
        }

        public ComputerRole ComputerRole
        {
            get { return Computer.ComputerRole; }
        }

        public System.Security.Principal.SecurityIdentifier CreatorSid
        {
            get { return User.CreatorSid; }
        }

        public string DnsName
        {
            get { return Computer.DNSHostName; }
        }

        public string Location
        {
            get { return Computer.Location; }
        }

        public string ManagedBy
        {
            get { return Top.ManagedBy; }
        }

        public string[] SecondaryOwners
        {
            // ToArray copies the owners into a new array on each read, so changing the returned
            // array leaves the group view untouched.
            get { return Group.SecondaryOwners.ToArray(); }
        }

        public string OSName
        {
            get { return Computer.OperatingSystem; }
        }

        public string OSVersion
        {
            get { return Computer.OperatingSystemVersion; }
        }

        public string OSServicePack
        {
            get { return Computer.OperatingSystemServicePack; }
        }

        public string OSHotFix
        {
            get { return Computer.OperataingSystemHotfix; }
        }

        public bool TrustedForDelegation
        {
            get { return User.TrustedForDelegation; }
        }

        public bool AccountIsDisabled
        {
            get { return User.AccountIsDisabled; }
            // Setting the flag only assigns it on the user view.
            set { User.AccountIsDisabled = value; }
        }
    }
}
