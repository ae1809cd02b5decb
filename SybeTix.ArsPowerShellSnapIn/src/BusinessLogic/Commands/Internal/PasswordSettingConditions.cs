/*
 * Builds equality conditions on password settings attributes from the GetPsoCommand parameters.
 * Plain values go through AddCondition unchanged. The age, observation window and duration
 * parameters hold ILongValue objects, so they go through AddLongValueCondition, which compares
 * their AsLong form instead. Every unset parameter is skipped, so an empty collection places no
 * attribute restriction on the search.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    using Filtering;
    using Parameters;

    public class PasswordSettingConditions
    {
        private readonly IParameterCollection _parameters;

        private PasswordSettingConditions(IParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public static IConditions GetConditions(IParameterCollection parameters)
        {
            return new PasswordSettingConditions(parameters).GetConditions();
        }

        public IConditions GetConditions()
        {
            var conditions = new ConditionCollection();
            AddCondition(conditions, ParameterId.Precedence, "msDS-PasswordSettingsPrecedence");
            AddCondition(conditions, ParameterId.ReversibleEncriptionEnabled, "msDS-PasswordReversibleEncryptionEnabled");
            AddCondition(conditions, ParameterId.PasswordHistoryLength, "msDS-PasswordHistoryLength");
            AddCondition(conditions, ParameterId.PasswordComplexityEnabled, "msDS-PasswordComplexityEnabled");
            AddCondition(conditions, ParameterId.MinimumPasswordLength, "msDS-MinimumPasswordLength");
            // Four of the ten parameters go through the long conversion; the other six are
            // compared as given.
            AddLongValueCondition(conditions, ParameterId.MinimumPasswordAge, "msDS-MinimumPasswordAge");
            AddLongValueCondition(conditions, ParameterId.MaximumPasswordAge, "msDS-MaximumPasswordAge");
            AddCondition(conditions, ParameterId.LockoutTreshold, "msDS-LockoutThreshold");
            // ResetLockoutCounterAfter is matched against msDS-LockoutObservationWindow, whose
            // name differs from the parameter's.
            AddLongValueCondition(conditions, ParameterId.ResetLockoutCounterAfter, "msDS-LockoutObservationWindow");
            AddLongValueCondition(conditions, ParameterId.LockoutDuration, "msDS-LockoutDuration");
            
            return conditions;
        }

        private void AddCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
        {
            var parameter = _parameters.Get(parameterId);

            if (!parameter.IsEmpty)
            {
                conditions.Set(Condition.Attribute(attributeName).EqualTo(parameter.Value));
            }
        }

        private void AddLongValueCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
        {
            var parameter = _parameters.Get(parameterId);

            if (parameter.IsEmpty)
            {
                return;
            }

            // A value of another type fails this cast. A supplied parameter whose value is null is
            // not skipped like an unset one: it still adds a condition comparing the attribute
            // with null.
            var guiValue = (ILongValue)parameter.Value;
            object longValue = null;

            if (guiValue != null)
            {
                longValue = guiValue.AsLong;
            }

            conditions.Set(Condition.Attribute(attributeName).EqualTo(longValue));
        }    
    }
}
