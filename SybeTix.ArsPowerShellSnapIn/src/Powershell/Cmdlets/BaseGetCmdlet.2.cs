using System;
using System.Collections;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Base for the search cmdlets. Values that change per pipeline item go into Record and are
    /// read in ProcessRecord; everything else goes into Parameters and is handed over once in
    /// BeginProcessing.
    /// </summary>
    public class BaseGetCmdlet : ConnectionAwareCmdlet
    {
        #region Parameters
        /// <summary>
        /// Identity is the only search parameter bound from the pipeline, so it is stored per
        /// record rather than in the shared Parameters.
        /// </summary>
        [Parameter(
            Position = 0,
            ValueFromPipeline = true,
            ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                // An empty record slot reads back as null, so callers can tell an unset Identity
                // from a supplied one.
                var value = Record.Get(ParameterId.Identity);
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }
            set
            {
                Record.Set(ParameterId.Identity, value);
            }
        }

        /// <summary>
        /// Specifies the maximum number of objects per directory search page.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ps")]
        public int PageSize
        {
            // The search options below are write-only, because the cmdlet never reads them back;
            // the resolved command reads them from Parameters.
            set
            {
                Parameters.Set(ParameterId.PageSize, value);
            }
        }

        /// <summary>
        /// Specifies the maximum number of objects to retrieve in the result of directory search. 
        /// </summary>
        [Alias("sl")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public int SizeLimit
        {
            set
            {
                Parameters.Set(ParameterId.SizeLimit, value);
            }
        }

        /// <summary>
        /// Specifies an LDAP filter for an LDAP query.
        /// </summary>
        [Alias("lf")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string LdapFilter
        {
            set
            {
                Parameters.Set(ParameterId.LdapFilter, value);
            }
        }

        /// <summary>
        /// Specifies wildcard mode, which controls how the command interprets special chars embedded in the filter.
        /// </summary>
        [Parameter]
        [Alias("wm")]
        [ValidateNotNullOrEmpty]
        public WildcardMode WildcardMode
        {
            set
            {
                Parameters.Set(ParameterId.WildcardMode, value);
            }
        }

        /// <summary>
        /// Specifies LDAP attribute names and their values to be used when searching for AD objects.
        /// </summary>
        [Alias("oa", "attr", "ObjectAttributes")]
        [Parameter]
        public object SearchAttributes
        {
            set
            {
                Parameters.Set(ParameterId.ObjectAttributes, value);
            }
        }

        /// <summary>
        /// Specifies a value of the directory object's description to search for.
        /// </summary>
        [Parameter]
        [Alias("des")]
        public string[] Description
        {
            set
            {
                Parameters.Set(ParameterId.Description, value);
            }
        }

        /// <summary>
        /// Specifies a value of the directory object's display name to search for.
        /// </summary>
        [Alias("disp")]
        [Parameter]
        public string[] DisplayName
        {
            set
            {
                Parameters.Set(ParameterId.DisplayName, value);
            }
        }

        /// <summary>
        /// Specifies a name of the directory object to search for.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("n")]
        public string[] Name
        {
            set
            {
                Parameters.Set(ParameterId.Name, value);
            }
        }

        /// <summary>
        /// Specifies a value for the directory object's "ambiguous name resolution" attribute. 
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string Anr
        {
            set
            {
                Parameters.Set(ParameterId.Anr, value);
            }
        }

        /// <summary>
        /// The Hashtable is stored as given and passed on to the command with the other shared
        /// parameters.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ctrl")]
        public Hashtable Control
        {
            set
            {
                Parameters.Set(ParameterId.Control, value);
            }
        }

        /// <summary>
        /// Searches for objects created on the date specified.
        /// </summary>
        [Parameter(
        HelpMessage = "Specifies the object creation date by which to filter objects found, searching for objects created within the date specified. Mutually exclusive with CreatedAfter and CreatedBefore."
        )]
        public DateTime CreatedOn
        {
            // CreatedOn is meant to be exclusive of CreatedAfter and CreatedBefore, but nothing
            // here enforces that; all three are stored independently.
            set
            {
                Parameters.Set(ParameterId.CreatedOn, value);
            }
        }

        /// <summary>
        /// Specifies the lower boundary of the object creation date and time.
        /// </summary>
        [Parameter(
        HelpMessage = "Specifies the lower boundary of the object creation date and time by which to filter objects found. Setting both CreatedAfter and CreatedBefore bounds a time interval for the objects' creation. If you set only CreatedAfter, there is no upper boundary on the date."
        )]
        public DateTime CreatedAfter
        {
            set
            {
                Parameters.Set(ParameterId.CreatedAfter, value);
            }
        }

        /// <summary>
        /// Specifies the upper boundary of the object creation date and time.
        /// </summary>
        [Parameter(
        HelpMessage = "Specifies the upper boundary of the object creation date and time by which to filter objects found. Setting both CreatedAfter and CreatedBefore bounds a time interval for the objects' creation. If you set only CreatedBefore, there is no lower boundary on the date."
        )]
        public DateTime CreatedBefore
        {
            set
            {
                Parameters.Set(ParameterId.CreatedBefore, value);
            }
        }

        /// <summary>
        /// Searches for objects modified on the date and time specified.
        /// </summary>
        [Parameter(
        HelpMessage = "Searches for objects modified on the date and time specified. Mutually exclusive with ChangedAfter and ChangedBefore."
        )]
        [Alias("ModifiedOn")]
        public DateTime LastChangedOn
        {
            // LastChangedOn, LastChangedAfter and LastChangedBefore store to ChangedAt,
            // ChangedAfter and ChangedBefore, so the parameter names differ from their keys.
            set
            {
                Parameters.Set(ParameterId.ChangedAt, value);
            }
        }

        /// <summary>
        /// Specifies the lower boundary of the object modification date and time.
        /// </summary>
        [Alias("ModifiedAfter")]
        [Parameter(
        HelpMessage = "Specifies the lower boundary of the object modification date and time by which to filter objects found. Setting both ChangedAfter and ChangedBefore bounds a time interval for the objects' modification. If you set only ChangedAfter, there is no upper boundary on the date."
        )]
        public DateTime LastChangedAfter
        {
            set
            {
                Parameters.Set(ParameterId.ChangedAfter, value);
            }
        }

        /// <summary>
        /// Specifies the upper boundary of the object modification date and time.
        /// </summary>
        [Parameter(
        HelpMessage = "Specifies the upper boundary of the object modification date and time by which to filter objects found. Setting both ChangedAfter and ChangedBefore bounds a time interval for the objects' modification. If you set only ChangedBefore, there is no lower boundary on the date."
        )]
        [Alias("ModifiedBefore")]
        public DateTime LastChangedBefore
        {
            set
            {
                Parameters.Set(ParameterId.ChangedBefore, value);
            }
        }

        /// <summary>
        /// Causes the command to include all available properties in its output.
        /// </summary>
        [Parameter]
        [Alias("iap", "all")]
        public SwitchParameter IncludeAllProperties
        {
            set
            {
                Parameters.Set(ParameterId.IncludeAllProperties, value);
            }
        }
        
        /// <summary>
        /// Suppresses conversion of Active Directory attribute values to friendly representations (for instance, security identifiers to names). By default, such conversion takes place.
        /// </summary>
        [Alias("dcvtfr", "raw")]
        [Parameter]
        public SwitchParameter DontConvertValuesToFriendlyRepresentation
        {
            set
            {
                Parameters.Set(ParameterId.DontConvertValuesToFriendlyRepresentation, value);
            }
        }

        /// <summary>
        /// Serializes extended properties of the directory objects found, so that it is possible to save them to a file for later import.
        /// </summary>
        [Parameter]
        [Alias("sv", "ForExport", "Export")]
        public SwitchParameter SerializeValues
        {
            set
            {
                Parameters.Set(ParameterId.SerializeValues, value);
            }
        }

        /// <summary>
        /// Specifies whether to return only the names of the object's properties.
        /// </summary>
        [Alias("rpno", "names")]
        [Parameter]
        public SwitchParameter ReturnPropertyNamesOnly
        {
            set
            {
                Parameters.Set(ParameterId.ReturnPropertyNamesOnly, value);
            }
        }

        /// <summary>
        /// Do not return the default set of properties in the output.
        /// </summary>
        [Parameter]
        [Alias("dudip", "rdno", "ReturnDNOnly")]
        public SwitchParameter DontUseDefaultIncludedProperties
        {
            set
            {
                Parameters.Set(ParameterId.DontUseDefaultIncludedProperties, value);
            }
        }
        
        /// <summary>
        /// Causes the command to use the default set of properties to exclude from its output.
        /// </summary>
        [Alias("udep")]
        [Parameter]
        public bool UseDefaultExcludedProperties
        {
            // This is a plain bool, not a switch, so it has to be passed with an explicit value
            // such as -UseDefaultExcludedProperties $true.
            set
            {
                Parameters.Set(ParameterId.UseDefaultExcludedProperties, value);
            }
        }

        /// <summary>
        /// Specifies the names of the properties to exclude from the command's output.
        /// </summary>
        [Alias("ep", "exclude")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] ExcludedProperties
        {
            set
            {
                Parameters.Set(ParameterId.ExcludedProperties, value);
            }
        }

        /// <summary>
        /// Specifies the names of the properties to include in the command's output.
        /// </summary>
        [Parameter]
        [Alias("ip", "include", "properties")]
        [ValidateNotNullOrEmpty]
        public string[] IncludedProperties
        {
            set
            {
                Parameters.Set(ParameterId.IncludedProperties, value);
            }
        }

        /// <summary>
        /// Combines the use of the default set of properties to exclude from the command's output with the explicit specification of the properties that should not be excluded by default.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Alias("udepe", "PropertiesThatShouldNotBeExcludedByDefault", "RetainedProperties")]
        [Parameter]
        public string[] UseDefaultExcludedPropertiesExcept
        {
            set
            {
                // The key is spelled UseDefaultExcludedpropertiesExcept with a lowercase p, and
                // any lookup has to use that same identifier.
                Parameters.Set(ParameterId.UseDefaultExcludedpropertiesExcept, value);
            }
        }

        /// <summary>
        /// If given directory operation involves records preparations before search is performed on those records - show progress of preparing the records 
        /// </summary>
        [Parameter]
        public SwitchParameter ShowProgress
        {
            // The switch is stored as a bool, while the other switches in this class are stored as
            // SwitchParameter values.
            set { Parameters.Set(ParameterId.ShowProgress, (bool)value); }
        }

        /// <summary>
        /// If show Progress specified - specifies the activity name to attach preparring record progress to 
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string Activity
        {
            set { Parameters.Set(ParameterId.ProgressActivity, value); }
        }
        /// <summary>
        /// If show progress specified - specified how many record preparation intervals required till we start show progress. This prevents small search requests to show any progress.
        /// </summary>
        [Parameter]
        public int ProgressThreshold
        {
            // This is a count of preparation intervals, so a small search that finishes under the
            // threshold shows no progress at all.
            set { Parameters.Set(ParameterId.ProgressThreshold, value); }
        }
        #endregion
    }
}
