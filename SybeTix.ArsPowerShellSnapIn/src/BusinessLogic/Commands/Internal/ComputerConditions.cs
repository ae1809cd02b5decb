/*
 * Turns computer-specific parameters into equality conditions on directory attributes. The static
 * GetConditions wraps the private constructor, and the instance method maps six parameters to
 * their attribute names. A condition is added only for a parameter the caller set, so an empty
 * collection means no attribute narrows the search.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    using Filtering;
    using Parameters;

    public class ComputerConditions
    {
        private readonly IParameterCollection _parameters;

        private ComputerConditions(IParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public static IConditions GetConditions(IParameterCollection parameters)
        {
            return new ComputerConditions(parameters).GetConditions();
        }

        public IConditions GetConditions()
        {
            var conditions = new ConditionCollection();

            AddCondition(conditions, ParameterId.SamAccountName, "sAMAccountName");
            AddCondition(conditions, ParameterId.DnsName, "dNSHostName");
            AddCondition(conditions, ParameterId.Location, "location");
            AddCondition(conditions, ParameterId.OSName, "operatingSystem");
            AddCondition(conditions, ParameterId.OSVersion, "operatingSystemVersion");
            AddCondition(conditions, ParameterId.OSServicePack, "operatingSystemServicePack");

            return conditions;
        }

        private void AddCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
        {
            var parameter = _parameters.Get(parameterId);

            // Unset parameters are skipped, and a supplied value is passed to EqualTo as the
            // untyped object it was given.
            if (!parameter.IsEmpty)
            {
                conditions.Set(Condition.Attribute(attributeName).EqualTo(parameter.Value));
            }
        }    
    }
}
