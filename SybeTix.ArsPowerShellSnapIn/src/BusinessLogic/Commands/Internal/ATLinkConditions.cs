/*
 * Turns cmdlet parameters into attribute conditions for AT link searches. Only the Predefined
 * parameter is mapped, to an equality test on edsaIsPredefined. The static GetConditions builds a
 * throwaway instance and returns its collection.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class ATLinkConditions
	{
		private readonly IParameterCollection _parameters;
		
		
		private ATLinkConditions(IParameterCollection parameters)
		{
			_parameters = parameters;
		}
		
		
		public static IConditions GetConditions(IParameterCollection parameters)
		{
			return new ATLinkConditions(parameters).GetConditions();
		}
		
		public IConditions GetConditions()
		{
			var conditions = new ConditionCollection();
			AddCondition(conditions, ParameterId.Predefined, "edsaIsPredefined");
			return conditions;
		}
		
		
		
		/// <summary>
		/// An absent parameter adds nothing, so with no Predefined value the returned collection is
		/// empty and imposes no condition.
		/// </summary>
		private void AddCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
		{
			ParameterValue parameter = _parameters.Get(parameterId);
			
			if (!parameter.IsEmpty)
			{
				// The raw parameter value is compared as given, with no conversion here.
				conditions.Set(Condition.Attribute(attributeName).EqualTo(parameter.Value));
			}
		}
	}
}
