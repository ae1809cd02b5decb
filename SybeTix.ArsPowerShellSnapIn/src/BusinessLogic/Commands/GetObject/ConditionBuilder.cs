/*
 * Turns an attribute and a value into a filter condition. A null value becomes one equality test
 * against null, and any other value becomes an OR of equality tests, one per element.
 */
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    internal class ConditionBuilder : IConditionBuilder
    {
        private readonly IConditionFactory factory;

        public ConditionBuilder(IConditionFactory factory)
        {
            this.factory = factory;
        }

        ICondition IConditionBuilder.CreateCondition(string attribute, object value)
        {
            if (value == null)
                return factory.CreateEqualityCondition(attribute, null);
            // An int[] cannot be cast to object[], so its elements are boxed one by one; other
            // values go through QConvert.ToArray. Example: new[] {1, 2} yields two equality
            // conditions, attribute = 1 and attribute = 2.
            var values = value is int[] ? ((int[])value).Cast<object>() : (object[])QConvert.ToArray(value);
            var conditions = values
                .Select(v => factory.CreateEqualityCondition(attribute, v))
                .ToList();

            // A single value still produces an OR condition, holding one equality test.
            return factory.CreateOrCondition(attribute, conditions);
        }
    }
}
