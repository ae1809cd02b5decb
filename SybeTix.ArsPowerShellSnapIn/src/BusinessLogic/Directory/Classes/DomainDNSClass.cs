/*
 * Reads a domain object's password and lockout policy attributes from the object cache and returns
 * them as typed values. Interval attributes are stored as negative counts, so each getter negates
 * the stored value into a TimeSpan and turns 0 into null. Count attributes are unboxed straight to
 * int. Two explicit interface members read restore settings, and treat a missing restore flag as
 * false.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using NLog;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class DomainDNSClass : SecurityPrincipalClass, IDomainDNSClass
    {
        public DomainDNSClass(
          IObjectCache cache, IMultiValueAttributeReader reader, IDirectory directory)
          : base(cache, reader, directory)
        {
        }

        #region IDomainDNSClass members

        public string DnsName
        {
            get
            {
                // A domain root's canonical name ends in a slash, so "example.com/" becomes
                // "example.com"; TrimEnd removes every trailing slash, not just one.
                string canonicalName = Cache.Path.DN.CanonicalName;
                return canonicalName.TrimEnd(new[] { '/' });
            }
        }

        public TimeSpan? MinimumPasswordAge
        {
            get
            {
                // The unboxing cast throws if the attribute is missing or is not stored as a long.
                long val = (long)Cache.GetAttributeValue("minPwdAge");
                if (val == 0)
                    return null;
                // Negation turns the stored value into a positive span, so -864000000000 becomes
                // 864000000000 ticks, which is one day.
                return TimeSpan.FromTicks(-val);
            }
        }

        public TimeSpan? MaximumPasswordAge
        {
            get
            {
                // This uses the same sign and zero handling as MinimumPasswordAge, and
                // long.MinValue (passwords never expire) also gives null.
                long val = (long)Cache.GetAttributeValue("maxPwdAge");
                // long.MinValue has to be caught before the negation, because negating it
                // overflows and gives long.MinValue again.
                if (val == 0 || val == long.MinValue)
                    return null;
                return TimeSpan.FromTicks(-val);
            }
        }

        public TimeSpan? LockoutDuration
        {
            get
            {
                // This uses the same sign and zero handling as MinimumPasswordAge, and
                // long.MinValue (locked until an administrator unlocks) also gives null.
                long val = (long)Cache.GetAttributeValue("lockoutDuration");
                if (val == 0 || val == long.MinValue)
                    return null;
                return TimeSpan.FromTicks(-val);
            }
        }

        public TimeSpan? ResetLockoutCounterAfter
        {
            get
            {
                long val = (long)Cache.GetAttributeValue("lockOutObservationWindow");
                // Only 0 is mapped to null here; -18000000000 gives 30 minutes.
                if (val == 0)
                    return null;
                return TimeSpan.FromTicks(-val);
            }
        }

        public int LockoutTreshold
        {
            // As with the other counts, the cast throws if the attribute is absent or is not a
            // boxed int.
            get { return (int)Cache.GetAttributeValue("lockoutThreshold"); }
        }

        public int PasswordHistoryLength
        {
            get { return (int)Cache.GetAttributeValue("pwdHistoryLength"); }
        }

        public int MinimumPasswordLength
        {
            get { return (int)Cache.GetAttributeValue("minPwdLength"); }
        }

        /// <summary>
        /// Because the implementation is explicit, this member can be reached only through an
        /// IDomainDNSClass reference.
        /// </summary>
        bool IDomainDNSClass.IsRestoreAvailable
        {
            get
            {
                object val = Cache.GetAttributeValue("edsvaIsRestoreEnabled");
                if (val == null)
                    return false;
                return (bool)val;
            }
        }

        string IDomainDNSClass.DeletedObjectsContainerDN
        {
            // The as-cast gives null, rather than an exception, when the attribute is missing or
            // is not a string.
            get { return Cache.GetAttributeValue("edsvaDeletedObjectsContainerDN") as string; }
        }

        #endregion
    }
}
