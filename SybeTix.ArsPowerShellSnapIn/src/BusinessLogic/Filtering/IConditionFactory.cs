/*
 * Creates conditions on an attribute: equality to a value, a range between two string bounds, or
 * an OR of conditions.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface IConditionFactory
    {
        ICondition CreateEqualityCondition(string attribute, object value);
        ICondition CreateRangeCondition(string attribute, string greaterThen, string lesserThen);

        ICondition CreateOrCondition(string attribute, IEnumerable<ICondition> conditions);
    }
}
