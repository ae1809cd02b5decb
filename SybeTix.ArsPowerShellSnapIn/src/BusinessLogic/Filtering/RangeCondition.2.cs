/*
 * Represents an inclusive range test on an attribute, built in two fluent steps. LessThen or
 * GreaterThen creates a half-filled instance, and the second bound call returns a new complete
 * one. Only the LDAP filter does any filtering; PowerShell-side matching always passes.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    internal class RangeCondition : ISetGreaterSecond, ISetLesserSecond, ICondition
    {
        private readonly string _attribute;
        private readonly string _lesserThen;
        private readonly string _greaterThen;

        public RangeCondition(string attribute, string lesserThen, string greaterThen)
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

        #region Implementation of ICondition

        string ICondition.Attribute
        {
            get
            {
                return _attribute;
            }
        }

        /// <summary>
        /// Produces the &gt;= and &lt;= terms joined by And, e.g. attr&gt;=10 and attr&lt;=20 for
        /// greater "10" and lesser "20"; a null or empty bound contributes LdapFilter.Empty
        /// instead.
        /// </summary>
        LdapFilter ICondition.Filter
        {
            get
            {
                return 
                    LdapFilter.And(
                        string.IsNullOrEmpty(_greaterThen) ? LdapFilter.Empty : LdapFilter.AttributeGreaterOrEqual(_attribute, _greaterThen),
                        string.IsNullOrEmpty(_lesserThen) ? LdapFilter.Empty : LdapFilter.AttributeLesserOrEqual(_attribute, _lesserThen)
                    );
            }
        }

        /// <summary>
        /// Not reached through ConditionCollection: SupportsPSWildcards returns false, and each
        /// caller there evaluates !SupportsPSWildcards() first, short-circuiting before this call.
        /// </summary>
        public bool ContainsPSWildcards()
        {
            throw new NotSupportedException();
        }

        public bool SupportsPSWildcards()
        {
            return false;
        }

        public bool Match(object input)
        {
            return true; // ldap does not support wildcards, no match to do
        }

        ICondition ISetLesserSecond.LesserThen(string value)
        {
            // If both bounds end up empty, the shared Empty condition is returned, so
            // ConditionCollection.Set ignores the range.
            if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(_greaterThen))
            {
                return ConditionFactory.Empty;
            }

            return new RangeCondition(_attribute, value, _greaterThen);
        }

        ICondition ISetGreaterSecond.GreaterThen(string value)
        {
            if(string.IsNullOrEmpty(value) && string.IsNullOrEmpty(_lesserThen))
            {
                return ConditionFactory.Empty;
            }

            return new RangeCondition(_attribute, _lesserThen, value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as RangeCondition;

            if(other == null)
            {
                return false;
            }

            return string.Equals(_attribute, other._attribute) &&
                   string.Equals(_lesserThen, other._lesserThen) &&
                   string.Equals(_greaterThen, other._greaterThen);
        }

        /// <summary>
        /// Hashes only the attribute, which is consistent with Equals since equal ranges share an
        /// attribute.
        /// </summary>
        public override int GetHashCode()
        {
            return _attribute.GetHashCode();
        }

        #endregion
    }
}
