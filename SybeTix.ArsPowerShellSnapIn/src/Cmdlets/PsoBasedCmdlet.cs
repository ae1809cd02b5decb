/*
 * Exposes the policy attributes of a password settings object as cmdlet parameters, each stored
 * under its attribute name in the inherited property cache. Integer and boolean parameters are
 * stored as given, while the four duration parameters go through LargeIntegerUtility on
 * assignment. Getters read the cache back. ConvertAndApplyDefaults runs later over the same cache:
 * it converts cached durations again and fills in missing attributes. The explicit flag passed
 * with each write separates values the caller supplied (true) from defaults (false).
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Common;

using SybeTix.ArsPowerShellSnapIn.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    /// Base for password settings object cmdlets. Duration parameters are converted to large
    /// integers as soon as they are assigned. ConvertAndApplyDefaults fills in whatever is still
    /// missing.
    /// </summary>
    public abstract class PsoBasedCmdlet : AdsiPropertyCacheBasedCmdlet
    {
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        [Alias(new string[] { "prec", "msDS-PasswordSettingsPrecedence" })]
        public int Precedence
        {
            // The unboxing cast needs a boxed int in the cache. A value of another numeric type,
            // such as a long placed there through -ObjectAttributes, throws InvalidCastException
            // here.
            get { return (int) GetPropertyValue("msDS-PasswordSettingsPrecedence"); }
            // The int is cached without conversion, and ConvertAndApplyDefaults never touches it
            // again once it is present.
            set { SetPropertyValue("msDS-PasswordSettingsPrecedence", value, true); }
        }


        /// <summary>
        /// Unlike Precedence, this and the later parameters use a bare Parameter attribute. They
        /// bind only from the command line, not from pipeline property names.
        /// </summary>
        [Alias(new string[] { "ree", "msDS-PasswordReversibleEncryptionEnabled" })]
        [ValidateNotNull]
        [Parameter]
        public bool ReversibleEncryptionEnabled
        {
            // The getter casts to bool, so reading it fails if the cache holds a value of another
            // type.
            get { return (bool) GetPropertyValue("msDS-PasswordReversibleEncryptionEnabled"); }
            set { SetPropertyValue("msDS-PasswordReversibleEncryptionEnabled", value, true); }
        }

        [Parameter]
        [ValidateNotNull]
        [Alias(new string[] { "phl", "msDS-PasswordHistoryLength" })]
        public int PasswordHistoryLength
        {
            // The same unboxing rule as Precedence applies: the cached value must be a boxed int.
            get { return (int) GetPropertyValue("msDS-PasswordHistoryLength"); }
            set { SetPropertyValue("msDS-PasswordHistoryLength", value, true); }
        }


        [Alias(new string[] { "pce", "msDS-PasswordComplexityEnabled" })]
        [ValidateNotNull]
        [Parameter]
        public bool PasswordComplexityEnabled
        {
            get { return (bool) GetPropertyValue("msDS-PasswordComplexityEnabled"); }
            set { SetPropertyValue("msDS-PasswordComplexityEnabled", value, true); }
        }


        [Alias(new string[] { "mpl", "msDS-MinimumPasswordLength" })]
        [ValidateNotNull]
        [Parameter]
        public int MinimumPasswordLength
        {
            // The minimum length is read back through an int cast, so it needs a boxed int in the
            // cache.
            get { return (int) GetPropertyValue("msDS-MinimumPasswordLength"); }
            set { SetPropertyValue("msDS-MinimumPasswordLength", value, true); }
        }

        [Alias(new string[] { "npa", "msDS-MinimumPasswordAge" })]
        [Parameter]
        [ValidateNotNull]
        public object MinimumPasswordAge
        {
            // There is no cast, so this returns whatever the cache holds. After the setter runs,
            // that is the converted large integer, not the value the caller passed.
            get { return GetPropertyValue("msDS-MinimumPasswordAge"); }
            set
            {
                // Both password age properties use the same conversion factor. The two lockout
                // durations share a different one.
                SetPropertyValue("msDS-MinimumPasswordAge",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(value, -864000000000L, true),
                                 true);
            }
        }


        [ValidateNotNull]
        [Parameter]
        [Alias(new string[] { "xpa", "msDS-MaximumPasswordAge" })]
        public object MaximumPasswordAge
        {
            // The getter returns the converted object from the cache, not the caller's original
            // input.
            get { return GetPropertyValue("msDS-MaximumPasswordAge"); }
            set
            {
                SetPropertyValue("msDS-MaximumPasswordAge",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(value, -864000000000L, true),
                                 true);
            }
        }

        [Parameter]
        [Alias(new string[] { "lt", "msDS-LockoutThreshold" })]
        [ValidateNotNull]
        public int LockoutThreshold
        {
            // The lockout threshold is stored as an int without conversion.
            get { return (int) GetPropertyValue("msDS-LockoutThreshold"); }
            set { SetPropertyValue("msDS-LockoutThreshold", value, true); }
        }

        /// <summary>
        /// Four aliases, including the attribute name, all bind to this one parameter. The
        /// parameter name itself differs from the attribute it writes.
        /// </summary>
        [Parameter]
        [Alias(new string[] { "rlca", "msDS-LockoutObservationWindow", "LockoutObservationWindow", "low" })]
        [ValidateNotNull]
        public object ResetLockoutCounterAfter
        {
            // The value is read back in its converted form.
            get { return GetPropertyValue("msDS-LockoutObservationWindow"); }
            set
            {
                // This uses the lockout factor, not the password-age factor, so the same input
                // number gives a different stored value than for the age parameters.
                SetPropertyValue("msDS-LockoutObservationWindow",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(value, -600000000L, true),
                                 true);
            }
        }

        [Alias(new string[] { "ld", "msDS-LockoutDuration" })]
        [ValidateNotNull]
        [Parameter]
        public object LockoutDuration
        {
            // The getter returns the converted large integer that is held in the cache.
            get { return GetPropertyValue("msDS-LockoutDuration"); }
            set
            {
                SetPropertyValue("msDS-LockoutDuration",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(value, -600000000L, true),
                                 true);
            }
        }

        /// <summary>
        /// Stores a default, marked not explicit, for each policy attribute missing from the cache.
        /// Durations already present are converted again, because values from -ObjectAttributes go
        /// straight into the cache without passing the converting setters. Call it after all input
        /// is in the cache, or later input would skip conversion.
        /// </summary>
        protected virtual void ConvertAndApplyDefaults()
        {
            // Defaults stored below: precedence 1, lockout threshold 5, minimum length 0, history
            // 0, complexity and reversible encryption false.
            if (!PropertyCache.Contains("msDS-PasswordSettingsPrecedence"))
                SetPropertyValue("msDS-PasswordSettingsPrecedence", 1, false);

            // Each duration attribute follows the same two-branch pattern. A present value is
            // converted again with its explicit flag kept; an absent one gets a default. The
            // branches read no other attribute, so their order makes no difference.
            if (PropertyCache.Contains("msDS-LockoutDuration"))
            {
                bool wasSetExplicitly;
                // This overload returns the flag recorded when the value was stored, whether that
                // happened through a setter or through -ObjectAttributes.
                object o = GetPropertyValue("msDS-LockoutDuration", out wasSetExplicitly);
                // The explicit flag read above is passed back, so re-conversion does not change
                // the value's origin.
                SetPropertyValue("msDS-LockoutDuration",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(o,
                                                                                   -600000000L, true), wasSetExplicitly);
            }
            else
            {
                // Defaults go through the same factor as supplied values but without the third
                // argument that supplied values get.
                SetPropertyValue("msDS-LockoutDuration",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(30, -600000000L),
                                 false);
            }

            // The observation window uses the same factor and the same default input of 30 as the
            // lockout duration.
            if (PropertyCache.Contains("msDS-LockoutObservationWindow"))
            {
                bool wasSetExplicitly;
                object o = GetPropertyValue("msDS-LockoutObservationWindow", out wasSetExplicitly);
                // A value the setter has already converted is passed back into the converter, so
                // the converter must accept its own output.
                SetPropertyValue("msDS-LockoutObservationWindow",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(o,
                                                                                   -600000000L, true),
                                 wasSetExplicitly);
            }
            else
            {
                // The default is stored with the flag set to false. Later code can then tell it
                // apart from a window the caller supplied.
                SetPropertyValue("msDS-LockoutObservationWindow",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(30, -600000000L),
                                 false);
            }

            // A threshold that is already present is left as it is, including its type and
            // explicit flag. Only durations are converted again.
            if (!PropertyCache.Contains("msDS-LockoutThreshold"))
                SetPropertyValue("msDS-LockoutThreshold", 5, false);

            // Maximum age uses the password-age factor, the same one as minimum age.
            if (PropertyCache.Contains("msDS-MaximumPasswordAge"))
            {
                bool wasSetExplicitly;
                object o = GetPropertyValue("msDS-MaximumPasswordAge", out wasSetExplicitly);
                // The flag read just above is written back, so converting again never turns a
                // supplied value into a default or the other way round.
                SetPropertyValue("msDS-MaximumPasswordAge",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(o,
                                                                                   -864000000000L,
                                                                                   true), wasSetExplicitly);
            }
            else
            {
                // Maximum age defaults to 42 and minimum age to 1, both multiplied by the same
                // factor.
                SetPropertyValue("msDS-MaximumPasswordAge",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(42,
                                                                                   -864000000000L),
                                 false);
            }

            // Minimum age is handled last among the durations. The caller's value is kept and only
            // converted again.
            if (PropertyCache.Contains("msDS-MinimumPasswordAge"))
            {
                bool wasSetExplicitly;
                object o = GetPropertyValue("msDS-MinimumPasswordAge", out wasSetExplicitly);
                SetPropertyValue("msDS-MinimumPasswordAge",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(o,
                                                                                   -864000000000L,
                                                                                   true), wasSetExplicitly);
            }
            else
            {
                // When no minimum age was supplied, the default input of 1 goes through the
                // password-age factor and is marked not explicit.
                SetPropertyValue("msDS-MinimumPasswordAge",
                                 LargeIntegerUtility.GetIADsLargeIntegerFromObject(1,
                                                                                   -864000000000L),
                                 false);
            }

            // The remaining checks store plain defaults only for attributes that are absent. They
            // never overwrite a value the caller supplied.
            if (!PropertyCache.Contains("msDS-MinimumPasswordLength"))
                SetPropertyValue("msDS-MinimumPasswordLength", 0, false);

            if (!PropertyCache.Contains("msDS-PasswordComplexityEnabled"))
                SetPropertyValue("msDS-PasswordComplexityEnabled", false, false);

            if (!PropertyCache.Contains("msDS-PasswordHistoryLength"))
                SetPropertyValue("msDS-PasswordHistoryLength", 0, false);

            // Once this runs, all ten attributes that the class's parameters map to have been
            // written to the cache, each either supplied or defaulted.
            if (!PropertyCache.Contains("msDS-PasswordReversibleEncryptionEnabled"))
                SetPropertyValue("msDS-PasswordReversibleEncryptionEnabled", false, false);
        }
    }
}
