/*
 * Turns cmdlet parameters into attribute conditions for access template searches. Only Predefined
 * is mapped, to equality on edsaIsPredefined. The static GetConditions creates an instance and
 * returns its collection.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class AccessTemplateConditions
	{	
		private readonly IParameterCollection _parameters;
		
		private AccessTemplateConditions(IParameterCollection parameters)
		{
			_parameters = parameters;
		}
		
		
		public static IConditions GetConditions(IParameterCollection parameters)
		{
			return new AccessTemplateConditions(parameters).GetConditions();
		}
		
		public IConditions GetConditions()
		{
			var conditions = new ConditionCollection();
			AddCondition(conditions, ParameterId.Predefined, "edsaIsPredefined");
			return conditions;
		}
		
		
		
		/// <summary>
		/// An absent parameter adds no condition, so a caller without Predefined gets an empty
		/// collection and no restriction.
		/// </summary>
		private void AddCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
		{
			ParameterValue parameter = _parameters.Get(parameterId);
			
			if (!parameter.IsEmpty)
			{
				// The parameter value is passed to EqualTo as given, with no conversion.
				conditions.Set(Condition.Attribute(attributeName).EqualTo(parameter.Value));
			}
		}
	}
}
