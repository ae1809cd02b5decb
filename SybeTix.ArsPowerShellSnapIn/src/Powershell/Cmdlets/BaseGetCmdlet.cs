/*
 * Declares the options shared by the Get cmdlets and has no processing of its own. Every setter
 * stores its value in the inherited Parameters collection under a ParameterId, except Identity,
 * which is read from and written to Record. The split follows PowerShell's binding order. Options
 * given on the command line are bound once before BeginProcessing, where derived cmdlets pass
 * Parameters to their command. Identity can come from the pipeline and is rebound before each
 * ProcessRecord, where derived cmdlets pass Record. Every property except Identity has only a
 * setter, because the values are read back only through those collections.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    public class BaseGetCmdlet : ConnectionAwareCmdlet
    {
        #region Global Options

        #region Attribute

        /// <summary>
        /// Position 0 and both pipeline flags let the identity be given bare, piped in as an
        /// object, or taken from an input object's Identity property. Each new value replaces the
        /// one in Record before the next ProcessRecord.
        /// </summary>
        [Parameter(Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                // When nothing is stored for Identity, the getter returns null rather than casting
                // the empty value.
                ParameterValue value = Record.Get(ParameterId.Identity);

                return ( !value.IsEmpty ? ( IdentityParameter ) value.Value : null );
            }

            set
            {
                Record.Set (ParameterId.Identity, value);
            }
        }

        /// <summary>
        /// PageSize and SizeLimit go straight into Parameters with no range check in these setters,
        /// so any int PowerShell accepts is passed on.
        /// </summary>
        [Alias ("ps")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public int PageSize
        {
            set
            {
                Parameters.Set (ParameterId.PageSize, value);
            }
        }

        [Alias ("sl")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public int SizeLimit
        {
            set
            {
                Parameters.Set (ParameterId.SizeLimit, value);
            }
        }

        [Alias ("lf")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string LdapFilter
        {
            set
            {
                Parameters.Set (ParameterId.LdapFilter, value);
            }
        }

        [Alias ("wm")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public WildcardMode WildcardMode
        {
            set
            {
                Parameters.Set (ParameterId.WildcardMode, value);
            }
        }

        /// <summary>
        /// Typed as object so that any value, such as a hashtable or an array, binds without
        /// conversion. How it is interpreted is up to whatever reads ParameterId.ObjectAttributes
        /// from Parameters.
        /// </summary>
        [Alias ("oa", "attr")]
        [Parameter]
        public object ObjectAttributes
        {
            set
            {
                Parameters.Set (ParameterId.ObjectAttributes, value);
            }
        }

        [Alias ("des")]
        [Parameter]
        public string Description
        {
            set
            {
                Parameters.Set (ParameterId.Description, value);
            }
        }

        [Alias ("disp")]
        [Parameter]
        public string DisplayName
        {
            set
            {
                Parameters.Set (ParameterId.DisplayName, value);
            }
        }

        [Alias ("n")]
        [ValidateNotNullOrEmpty]
        [Parameter]
        public string Name
        {
            set
            {
                Parameters.Set (ParameterId.Name, value);
            }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public string Anr
        {
            set
            {
                Parameters.Set (ParameterId.Anr, value);
            }
        }

        /// <summary>
        /// These setters store each bound date on its own, and nothing here compares CreatedOn with
        /// CreatedAfter or CreatedBefore.
        /// </summary>
        [Parameter (HelpMessage = "Specifies the object creation date by which to filter objects found, searching for objects created within the date specified. Mutually exclusive with CreatedAfter and CreatedBefore.")]
        public DateTime CreatedOn
        {
            set
            {
                Parameters.Set (ParameterId.CreatedOn, value);
            }
        }

        [Parameter (HelpMessage = "Specifies the lower boundary of the object creation date and time by which to filter objects found. Setting both CreatedAfter and CreatedBefore bounds a time interval for the objects' creation. If you set only CreatedAfter, there is no upper boundary on the date.")]
        public DateTime CreatedAfter
        {
            set
            {
                Parameters.Set (ParameterId.CreatedAfter, value);
            }
        }

        [Parameter (HelpMessage = "Specifies the upper boundary of the object creation date and time by which to filter objects found. Setting both CreatedAfter and CreatedBefore bounds a time interval for the objects' creation. If you set only CreatedBefore, there is no lower boundary on the date.")]
        public DateTime CreatedBefore
        {
            set
            {
                Parameters.Set (ParameterId.CreatedBefore, value);
            }
        }

        /// <summary>
        /// The LastChanged properties store under the ChangedAt, ChangedAfter and ChangedBefore
        /// ids. Their Modified aliases bind to the same properties, so either spelling ends in the
        /// same entry.
        /// </summary>
        [Alias ("ModifiedOn")]
        [Parameter (HelpMessage = "Searches for objects modified on the date and time specified. Mutually exclusive with ChangedAfter and ChangedBefore.")]
        public DateTime LastChangedOn
        {
            set
            {
                Parameters.Set (ParameterId.ChangedAt, value);
            }
        }

        [Alias ("ModifiedAfter")]
        [Parameter (HelpMessage = "Specifies the lower boundary of the object modification date and time by which to filter objects found. Setting both ChangedAfter and ChangedBefore bounds a time interval for the objects' modification. If you set only ChangedAfter, there is no upper boundary on the date.")]
        public DateTime LastChangedAfter
        {
            set
            {
                Parameters.Set (ParameterId.ChangedAfter, value);
            }
        }

        [Alias ("ModifiedBefore")]
        [Parameter (HelpMessage = "Specifies the upper boundary of the object modification date and time by which to filter objects found. Setting both ChangedAfter and ChangedBefore bounds a time interval for the objects' modification. If you set only ChangedBefore, there is no lower boundary on the date.")]
        public DateTime LastChangedBefore
        {
            set
            {
                Parameters.Set (ParameterId.ChangedBefore, value);
            }
        }

        /// <summary>
        /// These setters run only when the switch is bound, including an explicit -Name:$false, so
        /// an omitted switch leaves its entry as it was.
        /// </summary>
        [Alias ("iap", "all")]
        [Parameter]
        public SwitchParameter IncludeAllProperties
        {
            set
            {
                Parameters.Set(ParameterId.IncludeAllProperties, value);
            }
        }

        [Alias ("dcvtfr", "raw")]
        [Parameter]
        public SwitchParameter DontConvertValuesToFriendlyRepresentation
        {
            set
            {
                Parameters.Set(ParameterId.DontConvertValuesToFriendlyRepresentation, value);
            }
        }

        [Alias ("sv", "ForExport", "Export")]
        [Parameter]
        public SwitchParameter SerializeValues
        {
            set
            {
                Parameters.Set(ParameterId.SerializeValues, value);
            }
        }

        [Alias ("rpno", "names")]
        [Parameter]
        public SwitchParameter ReturnPropertyNamesOnly
        {
            set
            {
                Parameters.Set(ParameterId.ReturnPropertyNamesOnly, value);
            }
        }

        /// <summary>
        /// Its aliases include ReturnDNOnly, so callers using that name set the
        /// DontUseDefaultIncludedProperties entry.
        /// </summary>
        [Alias ("dudip", "rdno", "ReturnDNOnly")]
        [Parameter]
        public SwitchParameter DontUseDefaultIncludedProperties
        {
            set
            {
                Parameters.Set (ParameterId.DontUseDefaultIncludedProperties, value);
            }
        }

        /// <summary>
        /// Unlike the neighbouring switches this is a bool, so it must be given an explicit value
        /// such as -UseDefaultExcludedProperties $true.
        /// </summary>
        [Alias ("udep")]
        [Parameter]
        public bool UseDefaultExcludedProperties
        {
            set
            {
                Parameters.Set (ParameterId.UseDefaultExcludedProperties, value);
            }
        }

        /// <summary>
        /// ExcludedProperties, IncludedProperties and UseDefaultExcludedPropertiesExcept each store
        /// a string array of property names under their own id. None of these setters merges or
        /// deduplicates the lists.
        /// </summary>
        [Alias ("ep", "exclude")]
        [Parameter]
        public string[] ExcludedProperties
        {
            set
            {
                Parameters.Set (ParameterId.ExcludedProperties, value);
            }
        }

        [Alias ("ip", "include", "properties")]
        [Parameter]
        public string[] IncludedProperties
        {
            set
            {
                Parameters.Set (ParameterId.IncludedProperties, value);
            }
        }

        [Alias ("udepe", "PropertiesThatShouldNotBeExcludedByDefault", "RetainedProperties")]
        [Parameter]
        public string[] UseDefaultExcludedPropertiesExcept
        {
            set
            {
                Parameters.Set (ParameterId.UseDefaultExcludedpropertiesExcept, value);
            }
        }
        #endregion

        #endregion

    }
}
