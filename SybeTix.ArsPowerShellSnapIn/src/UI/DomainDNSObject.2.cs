/*
 * Presents a domain entry as an output object, exposing its DNS name and password and lockout
 * policy values read through the domain class view built from the same object cache.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    public class DomainDNSObject : SecurityPrincipalObject
    {
        readonly IDomainDNSClass _domain;

        public DomainDNSObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            _domain = classFactory.GetDomainDNS(objectCache);
        }

        protected IDomainDNSClass DomainDNS { get { return _domain; } }

        public string DnsName
        {
            get { return DomainDNS.DnsName; }
        }

        /// <summary>
        /// The password age and lockout duration values are nullable and passed through from the
        /// domain view unchanged, so callers must handle null.
        /// </summary>
        public System.TimeSpan? MinimumPasswordAge
        {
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

        /// <summary>
        /// Lockout threshold, reset interval, history length and minimum length come as
        /// DisplayNameWrapper values straight from the domain view, keeping whatever display form
        /// that view gives them.
        /// </summary>
        public DisplayNameWrapper<int> LockoutTreshold
        {
            get { return DomainDNS.LockoutTreshold; }
        }

        public DisplayNameWrapper<System.TimeSpan?> ResetLockoutCounterAfter
        {
            get { return DomainDNS.ResetLockoutCounterAfter; }
        }

        public DisplayNameWrapper<int> PasswordHistoryLength
        {
            get { return DomainDNS.PasswordHistoryLength; }
        }

        public DisplayNameWrapper<int> MinimumPasswordLength
        {
            get { return DomainDNS.MinimumPasswordLength; }
        }
    }
}
