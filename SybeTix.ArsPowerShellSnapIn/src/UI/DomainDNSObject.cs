/*
 * Presents a domain with its DNS name and its password and lockout policy values. These are read
 * through a domain view that the class factory builds over the object's own cache. The constructor
 * also takes the domain cache, but the view here uses objectCache itself. All properties are
 * read-only.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class DomainDNSObject : SecurityPrincipalObject
    {
        private readonly IDomainDNSClass _domain;

        public DomainDNSObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            _domain = classFactory.GetDomainDNS(objectCache);
        }
        protected  IDomainDNSClass DomainDNS
        {
            get { return _domain; }
        }

        public string DnsName
        {
            get { return DomainDNS.DnsName; }
        }

        public System.TimeSpan? MinimumPasswordAge
        {
            // The password ages and the lockout duration are nullable and can be null.
            get { return DomainDNS.MinimumPasswordAge; }
        }

        public System.TimeSpan? MaximumPasswordAge
        {
            get { return DomainDNS.MaximumPasswordAge; }
        }

        public System.TimeSpan? LockoutDuration
        {
            get { return DomainDNS.LockoutDuration; }
        }

        public DisplayNameWrapper<int> LockoutTreshold
        {
            // The last four values are cast explicitly to DisplayNameWrapper on each read, and the
            // result depends on how the view's types convert to that wrapper.
            get { return (DisplayNameWrapper<int>)DomainDNS.LockoutTreshold; }
        }

        public DisplayNameWrapper<System.TimeSpan?> ResetLockoutCounterAfter
        {
            get { return (DisplayNameWrapper<System.TimeSpan?>)DomainDNS.ResetLockoutCounterAfter; }
        }

        public DisplayNameWrapper<int> PasswordHistoryLength
        {
            get { return (DisplayNameWrapper<int>)DomainDNS.PasswordHistoryLength; }
        }

        public DisplayNameWrapper<int> MinimumPasswordLength
        {
            get { return (DisplayNameWrapper<int>)DomainDNS.MinimumPasswordLength; }
        }
    }
}
