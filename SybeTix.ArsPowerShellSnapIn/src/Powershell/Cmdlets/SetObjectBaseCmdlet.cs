using System.Collections;
using SybeTix.ArsPowerShellSnapIn.Data;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Modifies properties of managed object
    /// </summary>
    public class SetObjectBaseCmdlet : ConnectionAwareCmdlet
    {
        #region Parameters
        /// <summary>
        /// Specifies a collection of object attributes to set.
        /// </summary>
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("oa", "attr")]
        [ValidateNotNullOrEmpty]
        public new ObjectAttributesParameter ObjectAttributes
        {
            // The getter always returns null, so the bound value can only be read back from
            // Record.
            get { return null; }
            // Attributes bind from the pipeline, so they are stored per record.
            set { Record.Set(ParameterId.ObjectAttributes, value); }
        }
        /// <summary>
        /// Specifies a value for the directory object's description. Pass an empty string to clear the attribute.
        /// </summary>
        [Parameter]
        [Alias("des")]
        public string Description
        {
            // An empty string is stored as it is, and the comment above says that clears the
            // attribute, so an empty string and an omitted parameter behave differently.
            set
            {
                Parameters.Set(ParameterId.Description, value);
            }
        }

        /// <summary>
        /// Specifies a value for the directory object's display name. Pass an empty string to clear the attribute.
        /// </summary>
        [Alias("disp")]
        [Parameter]
        public string DisplayName
        {
            set
            {
                Parameters.Set(ParameterId.DisplayName, value);
            }
        }

        /// <summary>
        /// Suppresses updates to the directory objects' extended properties.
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
        /// Specifies a list of directory object's extended properties to include in update.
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
        /// Specifies that the attribute mapping values should be deserialized prior to being updated, so that the updated value of the Active Directory attribute in the target environment matches the original value of the attribute in the source environment.
        /// </summary>
        [Alias("dv", "FromImport", "Import")]
        [Parameter]
        public SwitchParameter DeserializeValues
        {
            set
            {
                Parameters.Set(ParameterId.DeserializeValues, value);
            }
        }

        /// <summary>
        /// Causes the command to use the default set of properties to exclude from update.
        /// </summary>
        [Alias("udep")]
        [Parameter]
        public bool UseDefaultExcludedProperties
        {
            // This is a plain bool, so it needs an explicit value, just as it does in the search
            // cmdlets.
            set
            {
                Parameters.Set(ParameterId.UseDefaultExcludedProperties, value);
            }
        }

        /// <summary>
        /// Specifies the set of properties to be set or updated on the directory objects specified by the Identity parameter.
        /// </summary>
        [Alias("ctrl")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            set
            {
                Parameters.Set(ParameterId.Control, value);
            }
        }
        #endregion
    }
}
