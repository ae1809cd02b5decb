/*
 * Collects equality conditions for a generic object search from the Name, DisplayName, Description
 * and Anr parameters and from an ObjectAttributes hashtable. GetConditions is the entry point: it
 * builds a private instance and reads Conditions once. Each given parameter becomes an EqualTo
 * condition on one fixed attribute, and the hashtable's conditions are appended afterwards as a
 * whole collection.
 */
using System;
using System.Collections;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;
using Microsoft.Win32;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Options
{
	public class GenericObjectConditions
	{
		private readonly IParameterCollection _parameters;

		private GenericObjectConditions(IParameterCollection parameters)
		{
			_parameters = parameters;
		}
		
		public static IConditions GetConditions(IParameterCollection parameters)
		{
			return new GenericObjectConditions(parameters).Conditions;			
		}

		public IConditions Conditions
		{
		    get
		    {
                ConditionCollection conditions = new ConditionCollection();

                var parameterValue = _parameters.Get(ParameterId.Name);
                if (! parameterValue.IsEmpty)
                {
                    // The parameter value is passed through uncast, so whatever type it holds
                    // reaches EqualTo as is.
                    conditions.Set(Condition.Attribute("name").EqualTo(parameterValue.Value));
                }

			    parameterValue = _parameters.Get(ParameterId.DisplayName);
                if (! parameterValue.IsEmpty)
                {
                    conditions.Set(Condition.Attribute("displayName").EqualTo(parameterValue.Value));
                }

			    parameterValue = _parameters.Get(ParameterId.Description);
                if (! parameterValue.IsEmpty)
                {
                    conditions.Set(Condition.Attribute("description").EqualTo(parameterValue.Value));
                }

			    parameterValue = _parameters.Get(ParameterId.Anr);
                if (! parameterValue.IsEmpty)
                {
                    conditions.Set(Condition.Attribute("anr").EqualTo(parameterValue.Value));
                }

		        conditions.Add(_GetConditionsForObjectAttributes());

                return conditions;
		    }
		}

        /// <summary>
        /// Returns an empty collection, never null, when ObjectAttributes is absent or is not a
        /// Hashtable. Entries whose key is not a string are skipped; for example, @{ mail = 'a'; 5
        /// = 'b' } yields only a mail condition. Each entry's value goes to EqualTo unchanged.
        /// </summary>
        private IConditions _GetConditionsForObjectAttributes()
        {
            ConditionCollection result = new ConditionCollection();
            ParameterValue parameterValue = _parameters.Get(ParameterId.ObjectAttributes);
            if (parameterValue.IsEmpty)
            {
                return result;
            }
            Hashtable objectAttributes = parameterValue.Value as Hashtable;
            if (null == objectAttributes)
            {
                return result;
            }

            String key;
            foreach (DictionaryEntry attribute in objectAttributes)
            {
                key = attribute.Key as String;
                if (null != key)
                {
                    result.Set(Condition.Attribute(key).EqualTo(attribute.Value));                    
                }
            }
            return result;
        }
	}
}
