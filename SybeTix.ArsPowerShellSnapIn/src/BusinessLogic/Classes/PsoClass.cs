using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    /// <summary>
    /// Every reader below except AppliesTo unboxes its value directly, so the attribute must be
    /// present or the cast throws.
    /// </summary>
    public class PsoClass : CommonProperties, IPsoClass
    {
        public PsoClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
        }

        /// <summary>
        ///     Gets the list of the directory objects (users or groups) constrained by the policy.
        /// </summary>
        public virtual IEnumerable<string> AppliesTo
        {
            get
            {
                // Uses the base class Reader property. It follows the same lazy read and
                // null-for-non-string rule as GroupClass.ProxyAddresses.
                using (IValueEnumerator enumerator = Reader.ReadDirect(Cache.Path.DN.ToString(), "msDS-PSOAppliesTo", 100))
                    foreach (object value in enumerator)
                        yield return value as string;
            }
        }

        /// <summary>
        ///     Gets the account lockout duration on the target which the policy constrains.
        /// </summary>
        public TimeSpan? LockoutDuration
        {
            get
            {
                // Intervals are stored as negative tick counts and negated here, while 0,
                // long.MaxValue and long.MinValue (until an administrator unlocks) give null. For
                // example, -18000000000 ticks becomes 30 minutes.
                var durationValue = (long) Cache.GetAttributeValue("msDS-LockoutDuration");
                return durationValue == 0 || durationValue == long.MaxValue || durationValue == long.MinValue ? (TimeSpan?) null : TimeSpan.FromTicks(-durationValue);
            }
        }

        /// <summary>
        ///     Gets the account lockout threshold on the target which the policy constrains.
        /// </summary>
        public int LockoutTreshold
        {
            get { return (int) Cache.GetAttributeValue("msDS-LockoutThreshold"); }
        }

        /// <summary>
        ///     Gets the maximum possible period for a user to keep the same password on the target which the policy constrains.
        /// </summary>
        public TimeSpan? MaximumPasswordAge
        {
            get
            {
                var ageValue = (long) Cache.GetAttributeValue("msDS-MaximumPasswordAge");
                // Same rule as LockoutDuration; here long.MinValue means the password never expires.
                // Anything else gives the negated ticks. For example, -864000000000 becomes one day.
                return ageValue == 0 || ageValue == long.MaxValue || ageValue == long.MinValue ? (TimeSpan?) null : TimeSpan.FromTicks(-ageValue);
            }
        }

        /// <summary>
        ///     Gets the minimum possible period for a user to keep the same password on the target which the policy constrains.
        /// </summary>
        public TimeSpan? MinimumPasswordAge
        {
            get
            {
                var ageValue = (long) Cache.GetAttributeValue("msDS-MinimumPasswordAge");
                // Negated as in LockoutDuration, but only 0 and long.MaxValue give null.
                return ageValue == 0 || ageValue == long.MaxValue ? (TimeSpan?) null : TimeSpan.FromTicks(-ageValue);
            }
        }

        /// <summary>
        ///     Gets the minimum number of characters a password must contain on the target which the policy constrains.
        /// </summary>
        public int MinimumPasswordLength
        {
            get { return (int) Cache.GetAttributeValue("msDS-MinimumPasswordLength"); }
        }

        /// <summary>
        ///     Gets a value which set if the password complexity is required.
        /// </summary>
        public bool PasswordComplexityEnabled
        {
            get { return (bool) Cache.GetAttributeValue("msDS-PasswordComplexityEnabled"); }
        }

        /// <summary>
        ///     Gets the password history length on the target which the policy constrains.
        /// </summary>
        public int PasswordHistoryLength
        {
            get { return (int) Cache.GetAttributeValue("msDS-PasswordHistoryLength"); }
        }

        /// <summary>
        ///     Gets the priority of having the policy over others, when multiple policies apply to the same entity.
        /// </summary>
        public int Precedence
        {
            get { return (int) Cache.GetAttributeValue("msDS-PasswordSettingsPrecedence"); }
        }

        /// <summary>
        ///     Gets the number of minutes after that lockout failures expire on the target which the policy constrains.
        /// </summary>
        public TimeSpan? LockoutObservationWindow
        {
            get
            {
                var windowValue = (long) Cache.GetAttributeValue("msDS-LockoutObservationWindow");
                // Negated as in LockoutDuration, but only 0 and long.MaxValue give null.
                return windowValue == 0 || windowValue == long.MaxValue ? (TimeSpan?) null : TimeSpan.FromTicks(-windowValue);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the password is encrypted with reversible encryption on the target
        ///     which the policy constrains.
        /// </summary>
        public bool ReversibleEncriptionEnabled
        {
            get { return (bool) Cache.GetAttributeValue("msDS-PasswordReversibleEncryptionEnabled"); }
        }
    }
}
