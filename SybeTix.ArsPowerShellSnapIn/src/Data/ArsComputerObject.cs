/*
 * Exposes a computer account as a security principal with read-only computer properties. The
 * constructor asks the class factory for a user view and a computer view over the same object
 * cache. Each property reads through one of these views, or through the inherited
 * SecurityPrincipal or Top views, at the moment it is read.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsComputerObject : SecurityPrincipalObject
    {
        private readonly IUserClass _user;
        private readonly IComputerClass _computer;
        public ArsComputerObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            // The user view is built over the computer's own cache, and only CreatorSid reads from
            // it.
            _user = classFactory.GetUser(objectCache);
            _computer = classFactory.GetComputer(objectCache);
        }

        protected IUserClass User
        {
            get { return _user; }
        }

        protected IComputerClass Computer
        {
            get { return _computer; }
        }

        public string ComputerName
        {
            // The computer name is the security principal's logon name, the same value
            // SamAccountName exposes in the base class.
            get { return SecurityPrincipal.LogonName; }
        }

        public ComputerRole ComputerRole
        {
            get { return Computer.ComputerRole; }
        }

        public SecurityIdentifier CreatorSid
        {
            get { return User.CreatorSid; }
        }

        public string DnsName
        {
            get { return this.Computer.DNSHostName; }
        }

        public string Location
        {
            get { return this.Computer.Location; }
        }

        public string ManagedBy
        {
            get { return this.Top.ManagedBy; }
        }

        public string OSName
        {
            // The four OS properties are read-only and come straight from the computer view.
            get { return this.Computer.OperatingSystem; }
        }

        public string OSVersion
        {
            get { return this.Computer.OperatingSystemVersion; }
        }

        public string OSServicePack
        {
            get { return this.Computer.OperatingSystemServicePack; }
        }

        public string OSHotFix
        {
            get { return this.Computer.OperataingSystemHotfix; }
        }
    }
}
