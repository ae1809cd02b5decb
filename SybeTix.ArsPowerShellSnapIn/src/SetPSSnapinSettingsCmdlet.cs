/*
 * Implements the Set-QADPSSnapinSettings cmdlet, which copies each parameter the user actually
 * supplied into SnapinSettings and leaves every other setting as it was. Each parameter has a
 * backing field and a companion flag that its setter raises. ProcessRecord uses these flags to
 * tell an omitted parameter from one passed with a null, empty or zero value. It writes only the
 * flagged values, in a fixed order, and calls CommonExceptionHelpers.ThrowOnNoParametersSpecified
 * when no flag was raised.
 */
using System.DirectoryServices;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn
{
    [Cmdlet(VerbsCommon.Set, "QADPSSnapinSettings")]
    public class SetPSSnapinSettingsCmdlet : Cmdlet
    {
        /// <summary>
        /// Each value field pairs with a WereSet or WasSet flag. The flag, not the value, decides
        /// whether ProcessRecord applies it, because a null array would otherwise look the same as
        /// an omitted parameter.
        /// </summary>
        protected string[] defaultExcludedProperties;
        protected bool defaultExcludedPropertiesWereSet;

        protected string[] defaultPropertiesExcludedFromNonBaseSearch;
        protected bool defaultPropertiesExcludedFromNonBaseSearchWereSet;

        protected string[] integer8AttributesThatContainDateTimes;
        protected bool integer8AttributesThatContainDateTimesWereSet;

        protected string[] integer8AttributesThatContainNegativeTimeSpans;
        protected bool integer8AttributesThatContainNegativeTimeSpansWereSet;

        /// <summary>
        /// Page size and size limit are ints, so without their flags an omitted parameter would
        /// read as 0, which could not be told apart from an explicit 0.
        /// </summary>
        protected int defaultPageSize;
        protected bool defaultPageSizeWasSet;

        protected int defaultSizeLimit;
        protected bool defaultSizeLimitWasSet;

        /// <summary>
        /// SearchScope here is the System.DirectoryServices enum brought in by the using at the
        /// top.
        /// </summary>
        protected SearchScope defaultSearchScope;
        protected bool defaultSearchScopeWasSet;

        protected WildcardMode defaultWildcardMode;
        protected bool defaultWildcardModeWasSet;

        protected string[] defaultOutputPropertiesForUserObject;
        protected bool defaultOutputPropertiesForUserObjectWereSet;

        protected string[] defaultOutputPropertiesForGroupObject;
        protected bool defaultOutputPropertiesForGroupObjectWereSet;

        protected string[] defaultOutputPropertiesForComputerObject;
        protected bool defaultOutputPropertiesForComputerObjectWereSet;

        protected string[] defaultOutputPropertiesForAdObject;
        protected bool defaultOutputPropertiesForAdObjectWereSet;

        protected string[] defaultOutputPropertiesForPasswordSettingsObject;
        protected bool defaultOutputPropertiesForPasswordSettingsObjectWereSet;

        /// <summary>
        /// None of the parameters is mandatory or positional; each alias is a short name the user
        /// may type instead of the full one, for example -dep.
        /// </summary>
        [Parameter]
        [Alias("dep")]
        public string[] DefaultExcludedProperties
        {
            get { return defaultExcludedProperties; }
            // PowerShell calls the setter only when it binds this parameter. The flag therefore
            // records that the user passed it, even when the value is $null or an empty array.
            set
            {
                defaultExcludedProperties = value;
                defaultExcludedPropertiesWereSet = true;
            }
        }

        [Parameter]
        [Alias("dpefnbs")]
        public string[] DefaultPropertiesExcludedFromNonBaseSearch
        {
            get { return defaultPropertiesExcludedFromNonBaseSearch; }
            set
            {
                defaultPropertiesExcludedFromNonBaseSearch = value;
                defaultPropertiesExcludedFromNonBaseSearchWereSet = true;
            }
        }

        [Parameter]
        [Alias("i8atcdt")]
        public string[] Integer8AttributesThatContainDateTimes
        {
            get { return integer8AttributesThatContainDateTimes; }
            set
            {
                integer8AttributesThatContainDateTimes = value;
                integer8AttributesThatContainDateTimesWereSet = true;
            }
        }

        [Parameter]
        [Alias("i8atcnts")]
        public string[] Integer8AttributesThatContainNegativeTimeSpans
        {
            get { return integer8AttributesThatContainNegativeTimeSpans; }
            set
            {
                integer8AttributesThatContainNegativeTimeSpans = value;
                integer8AttributesThatContainNegativeTimeSpansWereSet = true;
            }
        }

        /// <summary>
        /// No range is enforced: any int, including 0 or a negative number, binds and is later
        /// written to SnapinSettings unchanged.
        /// </summary>
        [Parameter]
        [Alias("dps")]
        [ValidateNotNullOrEmpty]
        public int DefaultPageSize
        {
            get { return defaultPageSize; }
            set
            {
                defaultPageSize = value;
                defaultPageSizeWasSet = true;
            }
        }

        [Parameter]
        [Alias("dsl")]
        [ValidateNotNullOrEmpty]
        public int DefaultSizeLimit
        {
            get { return defaultSizeLimit; }
            set
            {
                defaultSizeLimit = value;
                defaultSizeLimitWasSet = true;
            }
        }

        /// <summary>
        /// PowerShell converts a string such as Base, OneLevel or Subtree to the matching
        /// SearchScope member when it binds this parameter.
        /// </summary>
        [Parameter]
        [Alias("dss")]
        [ValidateNotNullOrEmpty]
        public SearchScope DefaultSearchScope
        {
            get { return defaultSearchScope; }
            set
            {
                defaultSearchScope = value;
                defaultSearchScopeWasSet = true;
            }
        }

        [Parameter]
        [Alias("dwm")]
        [ValidateNotNullOrEmpty]
        public WildcardMode DefaultWildcardMode
        {
            get { return defaultWildcardMode; }
            set
            {
                defaultWildcardMode = value;
                defaultWildcardModeWasSet = true;
            }
        }

        /// <summary>
        /// The five DefaultOutputProperties parameters each carry a property list for one kind of
        /// object, and each is applied independently of the others.
        /// </summary>
        [Parameter]
        [Alias("dopfuo")]
        public string[] DefaultOutputPropertiesForUserObject
        {
            get { return defaultOutputPropertiesForUserObject; }
            set
            {
                defaultOutputPropertiesForUserObject = value;
                defaultOutputPropertiesForUserObjectWereSet = true;
            }
        }

        [Parameter]
        [Alias("dopfgo")]
        public string[] DefaultOutputPropertiesForGroupObject
        {
            get { return defaultOutputPropertiesForGroupObject; }
            set
            {
                defaultOutputPropertiesForGroupObject = value;
                defaultOutputPropertiesForGroupObjectWereSet = true;
            }
        }

        [Parameter]
        [Alias("dopfco")]
        public string[] DefaultOutputPropertiesForComputerObject
        {
            get { return defaultOutputPropertiesForComputerObject; }
            set
            {
                defaultOutputPropertiesForComputerObject = value;
                defaultOutputPropertiesForComputerObjectWereSet = true;
            }
        }

        [Parameter]
        [Alias("dopfao")]
        public string[] DefaultOutputPropertiesForAdObject
        {
            get { return defaultOutputPropertiesForAdObject; }
            set
            {
                defaultOutputPropertiesForAdObject = value;
                defaultOutputPropertiesForAdObjectWereSet = true;
            }
        }

        [Parameter]
        [Alias("dopfpso")]
        public string[] DefaultOutputPropertiesForPasswordSettingsObject
        {
            get { return defaultOutputPropertiesForPasswordSettingsObject; }
            set
            {
                defaultOutputPropertiesForPasswordSettingsObject = value;
                defaultOutputPropertiesForPasswordSettingsObjectWereSet = true;
            }
        }

        /// <summary>
        /// The cmdlet takes no pipeline input, so this runs once per invocation and applies every
        /// supplied setting in that single pass.
        /// </summary>
        protected override void ProcessRecord()
        {
            // Stays false unless at least one block below writes a setting; it decides whether the
            // no-parameters helper is called at the end.
            var anyOptionWasSet = false;

            // Each block writes one setting only when its flag is set. For example, passing only
            // -DefaultPageSize 500 writes DefaultPageSize, sets anyOptionWasSet, and leaves the
            // other twelve settings untouched.
            if (defaultExcludedPropertiesWereSet)
            {
                // The array goes to SnapinSettings as given, so an explicit $null or @() is
                // written too rather than skipped.
                SnapinSettings.DefaultExcludedProperties = defaultExcludedProperties;
                anyOptionWasSet = true;
            }
            if (defaultPropertiesExcludedFromNonBaseSearchWereSet)
            {
                SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch = defaultPropertiesExcludedFromNonBaseSearch;
                anyOptionWasSet = true;
            }
            if (integer8AttributesThatContainDateTimesWereSet)
            {
                SnapinSettings.Integer8AttributesThatContainDateTimes = integer8AttributesThatContainDateTimes;
                anyOptionWasSet = true;
            }
            if (integer8AttributesThatContainNegativeTimeSpansWereSet)
            {
                SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans = integer8AttributesThatContainNegativeTimeSpans;
                anyOptionWasSet = true;
            }
            // Integer settings follow the same rule: with -DefaultSizeLimit 0 the flag is set and
            // 0 is written.
            if (defaultPageSizeWasSet)
            {
                SnapinSettings.DefaultPageSize = defaultPageSize;
                anyOptionWasSet = true;
            }
            if (defaultSizeLimitWasSet)
            {
                SnapinSettings.DefaultSizeLimit = defaultSizeLimit;
                anyOptionWasSet = true;
            }
            if (defaultSearchScopeWasSet)
            {
                SnapinSettings.DefaultSearchScope = defaultSearchScope;
                anyOptionWasSet = true;
            }
            // The wildcard mode is written only when its own flag is set, like every other
            // setting.
            if (defaultWildcardModeWasSet)
            {
                SnapinSettings.DefaultWildcardMode = defaultWildcardMode;
                anyOptionWasSet = true;
            }
            if (defaultOutputPropertiesForUserObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForUserObject = defaultOutputPropertiesForUserObject;
                anyOptionWasSet = true;
            }
            if (defaultOutputPropertiesForGroupObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForGroupObject = defaultOutputPropertiesForGroupObject;
                anyOptionWasSet = true;
            }
            if (defaultOutputPropertiesForComputerObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForComputerObject =
                    defaultOutputPropertiesForComputerObject;
                anyOptionWasSet = true;
            }
            if (defaultOutputPropertiesForAdObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForAdObject = defaultOutputPropertiesForAdObject;
                anyOptionWasSet = true;
            }
            // This is the last of the thirteen settings; the order of the blocks only decides the
            // order of the writes, since no block reads another's result.
            if (defaultOutputPropertiesForPasswordSettingsObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject =
                    defaultOutputPropertiesForPasswordSettingsObject;
                anyOptionWasSet = true;
            }

            // This check comes after all the blocks, so whenever a parameter was given, its
            // setting is already written by this point. Common parameters such as -Verbose raise
            // no flag, so an invocation with only those still reaches the helper.
            if (!anyOptionWasSet)
            {
                CommonExceptionHelpers.ThrowOnNoParametersSpecified();
            }
        }
    }
}
