/*
 * Exposes the attributes of a password settings object as typed properties read from the object
 * cache, except AppliesTo, which is streamed through the reader from the object's DN. The interval
 * getters negate the stored tick count into a TimeSpan and return null for 0 and for the sentinel
 * extremes. Integer and boolean values are unboxed with direct casts, so an absent value throws
 * instead of falling back to a default. AppliesTo is virtual, which lets ArsPsoClass take it from
 * the cache instead.
 */
using System;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

using IMultiValueAttributeReader = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IMultiValueAttributeReader;
using QConvert = SybeTix.ArsPowerShellSnapIn.Utility.QConvert;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class PsoClass : CommonProperties, IPsoClass
    {
        public PsoClass(IObjectCache cache, IMultiValueAttributeReader reader) : base(cache, reader) { }

        public virtual IEnumerable<string> AppliesTo
        {
            get
            {
                // The reader is not called until enumeration begins. The using block disposes the
                // enumerator both when the values run out and when a caller stops early, because
                // disposing the iterator runs its finally.
                using (var enumerator = Reader.ReadDirect(Cache.Path.DN.ToString(), "msDS-PSOAppliesTo", 100))
                {
                    foreach (var value in enumerator)
                    {
                        yield return value as string;
                    }
                }
            }
        }

        public TimeSpan? LockoutDuration
        {
            get
            {
                // A value of 0, the maximum or the minimum value is not converted to a TimeSpan.
                var ticks = (long)Cache.GetAttributeValue("msDS-LockoutDuration");
                // long.MinValue must be excluded before negation, since negating it overflows.
                // Example: a stored value of -18000000000 ticks gives TimeSpan 00:30:00.
                if (ticks == 0L || ticks == long.MaxValue || ticks == long.MinValue)
                {
                    return null;
                }
                return TimeSpan.FromTicks(-ticks);
            }
        }

        public int LockoutTreshold
        {
            get
            {
                // Unboxing requires the cached object to be exactly a boxed int; a boxed long or a
                // null throws.
                return (int)Cache.GetAttributeValue("msDS-LockoutThreshold");
            }
        }

        public TimeSpan? MaximumPasswordAge
        {
            get
            {
                // A value of 0, the maximum or the minimum value is not converted to a TimeSpan.
                var ticks = (long)Cache.GetAttributeValue("msDS-MaximumPasswordAge");
                if (ticks == 0L || ticks == long.MaxValue || ticks == long.MinValue)
                {
                    return null;
                }
                // Example: -36288000000000 ticks is negated to 42 days.
                return TimeSpan.FromTicks(-ticks);
            }
        }

        public TimeSpan? MinimumPasswordAge
        {
            get
            {
                // A value of 0 or the maximum value is not converted to a TimeSpan.
                var ticks = (long)Cache.GetAttributeValue("msDS-MinimumPasswordAge");
                if (ticks == 0L || ticks == long.MaxValue)
                {
                    return null;
                }
                // Example: -864000000000 ticks gives one day.
                return TimeSpan.FromTicks(-ticks);
            }
        }

        public int MinimumPasswordLength
        {
            get
            {
                return (int)Cache.GetAttributeValue("msDS-MinimumPasswordLength");
            }
        }

        public bool PasswordComplexityEnabled
        {
            get
            {
                // Unlike the boolean helper in ArsGroupClass, a missing value here throws
                // NullReferenceException instead of reading as false.
                return (bool)Cache.GetAttributeValue("msDS-PasswordComplexityEnabled");
            }
        }


        public int PasswordHistoryLength
        {
            get
            {
                return (int)Cache.GetAttributeValue("msDS-PasswordHistoryLength");
            }
        }

        public int Precedence
        {
            get
            {
                return (int)Cache.GetAttributeValue("msDS-PasswordSettingsPrecedence");
            }
        }

        public TimeSpan? LockoutObservationWindow
        {
            get
            {
                // A value of 0 or the maximum value is not converted to a TimeSpan.
                var ticks = (long)Cache.GetAttributeValue("msDS-LockoutObservationWindow");
                if (ticks == 0L || ticks == long.MaxValue)
                {
                    return null;
                }
                // Example: -18000000000 ticks gives a 30-minute observation window.
                return TimeSpan.FromTicks(-ticks);
            }
        }

        public bool ReversibleEncriptionEnabled
        {
            get
            {
                // Same direct unboxing as PasswordComplexityEnabled, so the attribute must hold a
                // boxed bool.
                return (bool)Cache.GetAttributeValue("msDS-PasswordReversibleEncryptionEnabled");
            }
        }
    }
}
