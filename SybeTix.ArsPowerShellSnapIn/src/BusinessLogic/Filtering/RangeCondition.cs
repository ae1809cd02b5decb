/*
 * Represents a bounded range condition built in two steps. The first step fixes one bound, and the
 * second step, through the opposite interface method, adds the other bound and yields the finished
 * ICondition. Both bounds are inclusive in the LDAP filter despite the names. The condition has no
 * wildcard support and always passes client-side matching.
 */
using System;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Supports attribute > X, attribute >= X, attribute &lt; X and attribute &lt;= X conditions.
    /// </summary>
    class RangeCondition : ISetGreaterSecond, ISetLesserSecond, ICondition
    {
        readonly string _attribute;
        readonly string _lesserThen;
        readonly string _greaterThen;

        private RangeCondition(string attribute, string lesserThen, string greaterThen)
        {
            _attribute = attribute;
            _lesserThen = lesserThen;
            _greaterThen = greaterThen;
        }

        public static RangeCondition LessThen(string attribute, string value)
        {
            return new RangeCondition(attribute, value, null);
        }

        public static RangeCondition GreaterThen(string attribute, string value)
        {
            return new RangeCondition(attribute, null, value);
        }

        string ICondition.Attribute
        {
            get { return _attribute; }
        }

        LdapFilter ICondition.Filter
        {
            get 
            {
                // An empty bound adds no term, so LesserThen("100") followed by GreaterThen("10")
                // gives attribute >= 10 AND attribute <= 100.
                var lessThen = string.IsNullOrEmpty(_lesserThen)
                    ? LdapFilter.Empty
                    : LdapFilter.AttributeLesserOrEqual(_attribute, _lesserThen);

                var greaterThen = string.IsNullOrEmpty(_greaterThen)
                   ? LdapFilter.Empty
                   : LdapFilter.AttributeGreaterOrEqual(_attribute, _greaterThen);
                return LdapFilter.And(greaterThen, lessThen);
            }
        }

        public bool ContainsPSWildcards()
        {
            // ConditionCollection checks SupportsPSWildcards first, and that returns false, so
            // this is not reached from there.
            throw new NotSupportedException();
        }

        public bool SupportsPSWildcards()
        {
            return false;
        }

        public bool Match(object input)
        {
            return true;
        }

        ICondition ISetLesserSecond.LesserThen(string value)
        {
            // If both bounds are empty, Condition.Empty is returned, which ConditionCollection.Set
            // discards.
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(_greaterThen))
                return Condition.Empty;
            return new RangeCondition(_attribute, value, _greaterThen);
        }

        ICondition ISetGreaterSecond.GreaterThen(string value)
        {
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(_lesserThen))
                return Condition.Empty;
            return new RangeCondition(_attribute, _lesserThen, value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as RangeCondition;
            if (other == null)
                return false;
            return string.Equals(_attribute, other._attribute) 
                && string.Equals(_lesserThen, other._lesserThen) 
                && string.Equals(_greaterThen, other._greaterThen);
        }

        /// <summary>
        /// Only the attribute is hashed, which stays consistent with Equals because equal ranges
        /// share an attribute.
        /// </summary>
        public override int GetHashCode()
        {
            return _attribute.GetHashCode();
        }
    }
}
