/*
 * Turns group parameters into attribute equality conditions for the object search. Only
 * sAMAccountName is mapped, so the returned collection holds at most that one condition. The
 * static GetConditions wraps the private constructor.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    using Filtering;
    using Parameters;

    public class GroupConditions
    {
        private readonly IParameterCollection _parameters;

        private GroupConditions(IParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public static IConditions GetConditions(IParameterCollection parameters)
        {
            return new GroupConditions(parameters).GetConditions();
        }

        public IConditions GetConditions()
        {
            var conditions = new ConditionCollection();

            AddCondition(conditions, ParameterId.SamAccountName, "sAMAccountName");
            return conditions;
        }

        private void AddCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
        {
            var parameter = _parameters.Get(parameterId);

            // An unset parameter adds nothing, leaving the search unrestricted by name.
            if (!parameter.IsEmpty)
            {
                conditions.Set(Condition.Attribute(attributeName).EqualTo(parameter.Value));
            }
        }
    }
}
