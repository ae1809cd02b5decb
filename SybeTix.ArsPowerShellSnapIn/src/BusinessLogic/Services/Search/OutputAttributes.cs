/*
 * Decides which attributes a directory search requests and which it drops. IncludeAttributes
 * starts from either every attribute of the type, or the union of default, explicitly included and
 * condition-referenced attributes. It then removes explicit and default exclusions, and finally
 * adds the attributes that security masks and tombstone searches need. ExcludeAttributes reports
 * the exclusions on their own. All sets compare names case-insensitively, and every flag is read
 * from the parameter collection on each access.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
	public class OutputAttributes : IOutputAttributes
	{
		private readonly IParameterCollection _parameters;
		private readonly ISearchPreferences _searchPreferences;
		private readonly ITypeDescriptor _typeDescriptor;
		private readonly IDefaultOutputSettings _defaults;
		private readonly IConditions _conditions;

		public OutputAttributes(ISearchPreferences preferences, ITypeDescriptor typeDescriptor, IDefaultOutputSettings defaults, IConditions conditions, IParameterCollection parameters)
		{
			_parameters = parameters;
			_searchPreferences = preferences;
			_typeDescriptor = typeDescriptor;
			_defaults = defaults;
			_conditions = conditions;
		}

        public IEnumerable<String> IncludeAttributes
		{
		    get
			{
                // When LoadAllAttributesAfterSearch is set, an empty array is returned and none of
                // the rules below apply.
                if (_searchPreferences.LoadAllAttributesAfterSearch)
                    return new String[0];

                // Names compare case-insensitively, so CN and cn collapse, and the spelling kept
                // is the first one added. Example: defaults {cn, name}, included {Mail}, condition
                // attributes {NAME} and excluded {CN} give {name, Mail}.
                HashSet<string> includeAttributes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                if (! IncludeAll)
                {
                    includeAttributes.UnionWith(DefaultAttributes);
                    includeAttributes.UnionWith(ExplicitIncludeAttributes);
                    includeAttributes.UnionWith(ConditionAttributes);
                }
                else
                {
                    includeAttributes.UnionWith(_typeDescriptor.AllAttributes);
                }
                includeAttributes.ExceptWith(ExplicitExcludeAttributes);
                includeAttributes.ExceptWith(DefaultExcludedAttributes);

                // These additions come after the exclusions, so nTSecurityDescriptor,
                // lastKnownParent or isDeleted is still requested when needed, even if excluded.
                if (_searchPreferences.SecurityMask != SecurityMasks.None)
                    includeAttributes.Add("nTSecurityDescriptor");

                // Only the presence of the Tombstone parameter is checked here, not whether the
                // switch is on.
                if(!_parameters.Get(ParameterId.Tombstone).IsEmpty)
                {
                    includeAttributes.Add("lastKnownParent");
                    includeAttributes.Add("isDeleted");
                }

                String[] result = new String[includeAttributes.Count];
                includeAttributes.CopyTo(result, 0);
			    
                return result;                
		    }
        } 

        /// <summary>
        /// Unlike IncludeAttributes, this ignores LoadAllAttributesAfterSearch and IncludeAll; it
        /// holds the default exclusions when enabled plus the explicit ones.
        /// </summary>
        public IEnumerable<String> ExcludeAttributes
	    {
	        get
	        {
	            var excludeProperties = new HashSet<String>(StringComparer.InvariantCultureIgnoreCase);
                
                if (UseDefaultExcludedAttributes)
                    excludeProperties.UnionWith(_defaults.ExcludeAttributes);
                
                excludeProperties.UnionWith(ExplicitExcludeAttributes);

                String[] result = new String[excludeProperties.Count];
                excludeProperties.CopyTo(result);

	            return result;
	        }
	    }

	    private IEnumerable<String> DefaultAttributes
		{
			get
			{
				if (! UseDefaultAttributes)
					return new string[0];

				// A null default list from the type descriptor is treated as empty.
				return _typeDescriptor.DefaultAttributes ?? new string[0];
			}
		}

        private IEnumerable<String> DefaultExcludedAttributes
        {
            get
		    {
		        return (UseDefaultExcludedAttributes) ? _defaults.ExcludeAttributes : Enumerable.Empty<String>();
            }
        }

		private string[] ExplicitIncludeAttributes
		{
			get
			{
			    var parameterValue = _parameters.Get(ParameterId.IncludedProperties);
                return (parameterValue.IsEmpty) ? new string[0] : (string[])parameterValue.Value;
			}
		}

        private string[] ExplicitExcludeAttributes
        {
            get
            {
                var parameterValue = _parameters.Get(ParameterId.ExcludedProperties);
                return (parameterValue.IsEmpty) ? new string[0] : (string[])parameterValue.Value;
            }
        }

        private Boolean UseDefaultAttributes
        {
            get
            {
                var parameterValue = _parameters.Get(ParameterId.DontUseDefaultIncludedProperties);
                // This is true unless the DontUseDefaultIncludedProperties switch is present and
                // on, so defaults apply when nothing is said.
                return parameterValue.IsEmpty || ! (SwitchParameter)parameterValue.Value;
            }
        }

        private Boolean UseDefaultExcludedAttributes
        {
            get
            {
                var parameterValue = _parameters.Get(ParameterId.UseDefaultExcludedProperties);
                // Default exclusions are off unless UseDefaultExcludedProperties is present and
                // holds true, so they apply only on request.
                return ! parameterValue.IsEmpty && (Boolean)parameterValue.Value;
            }
        }

	    private Boolean IncludeAll
	    {
	        get
	        {
	            var parameterValue = _parameters.Get(ParameterId.IncludeAllProperties);
                return ! parameterValue.IsEmpty && (SwitchParameter)parameterValue.Value;
	        }
	    }

	    private IEnumerable<String> ConditionAttributes
	    {
	        // Attributes named by the search conditions are requested too, and a null list counts
	        // as empty.
	        get { return _conditions.AttributeNames ?? new String[0]; }
        }
	}
}
