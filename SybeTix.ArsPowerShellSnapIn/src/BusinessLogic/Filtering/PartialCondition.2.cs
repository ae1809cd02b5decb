/*
 * First step of the fluent condition syntax started by ConditionFactory.Attribute. It holds only
 * the attribute name and turns into either a full equality condition or a one-bound range awaiting
 * its second bound.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    internal class PartialCondition : ISetCondition
    {
        private readonly string _attribute;

        public PartialCondition(string attribute)
        {
            _attribute = attribute;
        }

        #region Implementation of ISetEqual

        public ICondition EqualTo(object value)
        {
            return new EqualityCondition(_attribute, value);
        }

        #endregion

        #region Implementation of ISetLesserFisrt

        /// <summary>
        /// Returns a range with only the upper bound set; the caller supplies the lower bound
        /// through ISetGreaterSecond to get an ICondition.
        /// </summary>
        public ISetGreaterSecond LesserThen(string value)
        {
            return RangeCondition.LessThen(_attribute, value);
        }

        #endregion

        #region Implementation of ISetGreaterFirst

        public ISetLesserSecond GreaterThen(string value)
        {
            return RangeCondition.GreaterThen(_attribute, value);
        }

        #endregion
    }
}
