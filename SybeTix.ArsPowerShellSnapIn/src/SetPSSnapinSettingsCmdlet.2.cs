using System.Linq;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// <para>Sets one or more Quest module for Active Directory settings.</para>
    /// </summary>
    [Cmdlet("Set", "QADPSSnapinSettings")]
    public class SetPSSnapinSettingsCmdlet: Cmdlet    
    {
        #region private members

        /// <summary> Gets or sets the defaults excluded properties setting.</summary>
        protected string[] defaultExcludedProperties;

        /// <summary> Since string[] cannot be null this bool indicates if the parameter was set or not.</summary>
        protected bool defaultExcludedPropertiesWereSet;

        /// <summary> Holds the default properties excluded from non-base searches.</summary>
        protected string[] defaultPropertiesExcludedFromNonBaseSearch;

        /// <summary> Since string[] cannot be null this bool indicates if the parameter was set or not.</summary>
        protected bool defaultPropertiesExcludedFromNonBaseSearchWereSet;

        /// <summary>
        /// holds a list of integer8 attributes that contain dates
        /// </summary>
        protected string[] integer8AttributesThatContainDateTimes;

        /// <summary>
        /// Since string[] cannot be null this bool indicates if the parameter was set or not.
        /// </summary>
        protected bool integer8AttributesThatContainDateTimesWereSet;

        /// <summary>
        /// holds a list of integer8 attributes that contain UTC negative timestamps
        /// </summary>
        protected string[] integer8AttributesThatContainNegativeTimeSpans;

        /// <summary>
        /// Since string[] cannot be null this bool indicates if the parameter was set or not.
        /// </summary>
        protected bool integer8AttributesThatContainNegativeTimeSpansWereSet;

        /// <summary> Gets or sets the size of the default page.</summary>
        protected int defaultPageSize;

        /// <summary> Since int cannot be null this bool indicates if the parameter was set or not.</summary>
        protected bool defaultPageSizeWasSet;

        /// <summary> Gets or sets the size of the default size limit for result sets.</summary>
        protected int defaultSizeLimit;

        /// <summary> Since int cannot be null this bool indicates if the parameter was set or not.</summary>
        protected bool defaultSizeLimitWasSet;

        /// <summary> Gets or sets the default search scope.</summary>
        protected System.DirectoryServices.SearchScope defaultSearchScope;

        /// <summary> Since SearchScope cannot be null this bool indicates if the parameter was set or not.</summary>
        protected bool defaultSearchScopeWasSet;

        /// <summary>Gets or sets the default search type.</summary>
        protected SybeTix.ArsPowerShellSnapIn.WildcardMode defaultWildcardMode;

        /// <summary> Since WildcardMode cannot be null this bool indicates if the parameter was set or not.</summary>
        protected bool defaultWildcardModeWasSet;

        /// <summary> Holds default output properties for users </summary>
        protected string[] defaultOutputPropertiesForUserObject;

        /// <summary>  Since it's an array that cannot be null, this bool indicates if the parameter was set or not</summary>
        protected bool defaultOutputPropertiesForUserObjectWereSet;

        /// <summary> Holds default output properties for groups </summary>
        protected string[] defaultOutputPropertiesForGroupObject;

        /// <summary>  Since it's an array that cannot be null, this bool indicates if the parameter was set or not</summary>
        protected bool defaultOutputPropertiesForGroupObjectWereSet;

        /// <summary> Holds default output properties for computer object</summary>
        protected string[] defaultOutputPropertiesForComputerObject;

        /// <summary>  Since it's an array that cannot be null, this bool indicates if the parameter was set or not</summary>
        protected bool defaultOutputPropertiesForComputerObjectWereSet;
        
        /// <summary> Holds default output properties for anon-specific ADObject object</summary>
        protected string[] defaultOutputPropertiesForAdObject;
        
        /// <summary>  Since it's an array that cannot be null, this bool indicates if the parameter was set or not</summary>
        protected bool defaultOutputPropertiesForAdObjectWereSet;

        /// <summary> Holds default output properties for a PasswordSettingsObject object</summary>
        protected string[] defaultOutputPropertiesForPasswordSettingsObject;
        
        /// <summary>  Since it's an array that cannot be null, this bool indicates if the parameter was set or not</summary>
        protected bool defaultOutputPropertiesForPasswordSettingsObjectWereSet;

        #endregion

        #region public members

        /// <summary>
        /// <para type="description">Sets a default value for the ExcludedProperties parameter.</para>
        /// </summary>
        [Alias(new string[] { "dep" } )]
        [Parameter]
        public string[] DefaultExcludedProperties
        {
            get
            {
                return defaultExcludedProperties;
            }
            set
            {
                defaultExcludedProperties = value;
                defaultExcludedPropertiesWereSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a value for default excluded properties when no filter is used. Powershell will always specify a filter when returning all objects so the best way to return all is to use Get-MELLEZOObject '*'</para>
        /// <para type="description">returns all objects excluding properties like member and member of</para>
        /// </summary>
        [Parameter]
        [Alias(new string[] { "dpefnbs" } )]
        public string[] DefaultPropertiesExcludedFromNonBaseSearch
        {
            get
            {
                return defaultPropertiesExcludedFromNonBaseSearch;
            }
            set
            {
                defaultPropertiesExcludedFromNonBaseSearch = value;
                defaultPropertiesExcludedFromNonBaseSearchWereSet = true;
            }
        }

        /// <summary>        
        /// <para type="description">Overrides the list of Integer8 attributes that contain date times</para>
        /// </summary>
        [Parameter]
        [Alias(new string[] { "i8atcdt"} )]
        public string[] Integer8AttributesThatContainDateTimes
        {
            get
            {
                return integer8AttributesThatContainDateTimes;
            }
            set
            {
                integer8AttributesThatContainDateTimes = value;
                integer8AttributesThatContainDateTimesWereSet = true;
            }
        }

        /// <summary>        
        /// <para type="description">Overrides the list of Integer8 attributes that contain negative time spans such as 'msDS-LockOutObservationWindow'. Code needs to know this because these timespans are held as negative UTC timestamps. Negative times spans do not expire by default</para>
        /// </summary>
        [Parameter]
        [Alias(new string[] { "i8atcnts"} )]
        public string[] Integer8AttributesThatContainNegativeTimeSpans
        {
            get
            {
                return integer8AttributesThatContainNegativeTimeSpans;
            }
            set
            {
                integer8AttributesThatContainNegativeTimeSpans = value;
                integer8AttributesThatContainNegativeTimeSpansWereSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets the size of the default page.</para>
        /// </summary>
        [Alias(new string[] { "dps" })]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public int DefaultPageSize
        {
            get
            {
                return defaultPageSize;
            }
            set
            {
                defaultPageSize = value;
                defaultPageSizeWasSet = true;  
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the SizeLimit parameter.</para>
        /// </summary>
        [Alias(new string[] { "dsl" })]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public int DefaultSizeLimit
        {
            get
            {
                return defaultSizeLimit;
            }
            set
            {
                defaultSizeLimit = value;
                defaultSizeLimitWasSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the SearchScope parameter.</para>
        /// </summary>
        [Alias(new string[] { "dss" })]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public System.DirectoryServices.SearchScope DefaultSearchScope
        {
            get
            {
                return defaultSearchScope;
            }
            set
            {
                defaultSearchScope = value;
                defaultSearchScopeWasSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the wildcard search mode. Valid modes are: Native (default), OneSideWildcard, WildcardsOnBothSides, StartsWith, EndsWith, IsEqual, Escaped.</para>
        /// <para type="description">"Native" mode do not parse wildcards, uses them as it is.</para>
        /// <para type="description">"OneSideWildcard" mode parses only trailing asterisks (*).</para>
        /// <para type="description">"WildcardsOnBothSides" mode parses trailing and leading asterisks (*).</para>
        /// <para type="description">"StartsWith" mode parses trailing asterisks (*), but does not parse leading asterisks.</para>
        /// <para type="description">"EndsWith" mode parses leading asterisks (*), but does not parse trailing asterisks.</para>
        /// <para type="description">"IsEqual" mode does not parse wildcards, replaces "*" with "\2a".</para>
        /// <para type="description">"Escaped" mode supports P/Invoke friendly human-readable format, when the characters "*", "(", ")", "\", "/" are escaped as "\2A", "\28", "\29", "\\", and "\2F" respectively.</para>
        /// </summary>
        [Alias(new string[] { "dwm" })]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public SybeTix.ArsPowerShellSnapIn.WildcardMode DefaultWildcardMode
        {
            get
            {
                return defaultWildcardMode;
            }
            set
            {
                defaultWildcardMode = value;
                defaultWildcardModeWasSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the OutputPropertiesForUser parameter applied when this parameter is omitted.</para>
        /// <para type="description">Setting this will add to any properties that are already cached</para>
        /// </summary>
        [Parameter]
        [Alias(new string[] { "dopfuo" })]
        public string[] DefaultOutputPropertiesForUserObject
        {
            get
            {
                return defaultOutputPropertiesForUserObject;
            }
            set
            {
                defaultOutputPropertiesForUserObject = value;
                defaultOutputPropertiesForUserObjectWereSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the DefaultOutputPropertiesForGroupObject parameter applied when this parameter is omitted.</para>
        /// <para type="description">Setting this will add to any properties that are already cached</para>
        /// </summary>
        [Alias(new string[] { "dopfgo" })]
        [Parameter]
        public string[] DefaultOutputPropertiesForGroupObject
        {
            get { return defaultOutputPropertiesForGroupObject; }
            set
            {
                defaultOutputPropertiesForGroupObject = value;
                defaultOutputPropertiesForGroupObjectWereSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the DefaultOutputPropertiesForComputerObject parameter applied when this parameter is omitted.</para>
        /// <para type="description">Setting this will add to any properties that are already cached</para>
        /// </summary>
        [Alias(new string[] { "dopfco" })]
        [Parameter]
        public string[] DefaultOutputPropertiesForComputerObject
        {
            get { return defaultOutputPropertiesForComputerObject; }
            set
            {
                defaultOutputPropertiesForComputerObject = value;
                defaultOutputPropertiesForComputerObjectWereSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the DefaultOutputPropertiesForAdObject parameter applied when this parameter is omitted.</para>
        /// <para type="description">Setting this will add to any properties that are already cached</para>
        /// </summary>
        [Alias(new string[] { "dopfao" })]
        [Parameter]
        public string[] DefaultOutputPropertiesForAdObject
        {
            get { return defaultOutputPropertiesForAdObject; }
            set
            {
                defaultOutputPropertiesForAdObject = value;
                defaultOutputPropertiesForAdObjectWereSet = true;
            }
        }

        /// <summary>
        /// <para type="description">Sets a default value for the OutputPropertiesForPasswordSettingsObject parameter applied when this parameter is omitted.</para>
        /// <para type="description">Setting this will add to any properties that are already cached</para>
        /// </summary>
        [Parameter]
        [Alias(new string[] { "dopfpso" })]
        public string[] DefaultOutputPropertiesForPasswordSettingsObject
        {
            get { return defaultOutputPropertiesForPasswordSettingsObject; }
            set
            {
                defaultOutputPropertiesForPasswordSettingsObject = value;
                defaultOutputPropertiesForPasswordSettingsObjectWereSet = true;
            }
        }
    #endregion

        /// <summary>
        /// Copies only the parameters the caller actually supplied into the process-wide
        /// SnapinSettings, using the WereSet flags; omitted parameters keep their current values.
        /// </summary>
        protected override void ProcessRecord()
        {
            bool atLeastOneSettingsReceived = false;

            // The flag, not the array, decides this, so passing an explicit null or an empty array
            // still overwrites the setting.
            if (defaultExcludedPropertiesWereSet)
            {
                SnapinSettings.DefaultExcludedProperties =     defaultExcludedProperties;
                atLeastOneSettingsReceived = true;
               
            }

            if (defaultPropertiesExcludedFromNonBaseSearchWereSet)
            {
                SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch = defaultPropertiesExcludedFromNonBaseSearch;
                atLeastOneSettingsReceived = true;

            }

            // These lists decide how SnapInSettingsTypeChecker, and so ArsInt64Syntax, displays
            // large-integer attributes from this point on.
            if (integer8AttributesThatContainDateTimesWereSet)
            {
                SnapinSettings.Integer8AttributesThatContainDateTimes = integer8AttributesThatContainDateTimes;
                atLeastOneSettingsReceived = true;
            }

            if (integer8AttributesThatContainNegativeTimeSpansWereSet)
            {
                SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans = integer8AttributesThatContainNegativeTimeSpans;
                atLeastOneSettingsReceived = true;
            }

            // Int and enum parameters cannot tell "not given" from zero, so each has a flag set by
            // its setter.
            if (defaultPageSizeWasSet)
            {
                SnapinSettings.DefaultPageSize = defaultPageSize;
                atLeastOneSettingsReceived = true;
            }

            if (defaultSizeLimitWasSet)
            {
                SnapinSettings.DefaultSizeLimit = defaultSizeLimit;
                atLeastOneSettingsReceived = true;
            }

            if (defaultSearchScopeWasSet)
            {
                SnapinSettings.DefaultSearchScope = defaultSearchScope;
                atLeastOneSettingsReceived = true;
            }

            if (defaultWildcardModeWasSet)
            {
                SnapinSettings.DefaultWildcardMode = defaultWildcardMode;
                atLeastOneSettingsReceived = true;
            }

            if (defaultOutputPropertiesForUserObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForUserObject = defaultOutputPropertiesForUserObject;
                atLeastOneSettingsReceived = true;
            }

            if (defaultOutputPropertiesForGroupObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForGroupObject = defaultOutputPropertiesForGroupObject;
                atLeastOneSettingsReceived = true;
            }

            if (defaultOutputPropertiesForComputerObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForComputerObject = defaultOutputPropertiesForComputerObject;
                atLeastOneSettingsReceived = true;
            }

            if (defaultOutputPropertiesForAdObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForAdObject = defaultOutputPropertiesForAdObject;
                atLeastOneSettingsReceived = true;
            }

            if (defaultOutputPropertiesForPasswordSettingsObjectWereSet)
            {
                SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject = defaultOutputPropertiesForPasswordSettingsObject;
                atLeastOneSettingsReceived = true;
            }

            // Running the cmdlet with no parameters is reported as an error rather than silently
            // doing nothing.
            if (!atLeastOneSettingsReceived)
            {
                CommonExceptionHelpers.ThrowOnNoParametersSpecified();
            }
        }
    }
}
