/*
 * Holds the first step of the fluent chain started by Condition.Attribute. It carries only the
 * attribute name, and from it EqualTo finishes an equality condition while LesserThen or
 * GreaterThen begin a range condition.
 */
using System.Diagnostics.Contracts;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Partial condition for LdapConditionBuilder.
    /// Tells a user which conditions available.
    /// </summary>
    class PartialCondition : ISetCondition, ISetEqual, ISetLesserFisrt, ISetGreaterFirst
    {
        readonly string _attribute;

        public PartialCondition(string attribute)
        {
            _attribute = attribute;
        }

        public ICondition EqualTo(object value)
        {
            return new EqualityCondition(_attribute, value);
        }

        /// <summary>
        /// The result still needs GreaterThen to become an ICondition.
        /// </summary>
        public ISetGreaterSecond LesserThen(string value)
        {
            return RangeCondition.LessThen(_attribute, value);
        }

        public ISetLesserSecond GreaterThen(string value)
        {
            return RangeCondition.GreaterThen(_attribute, value);
        }
    }
}
