/*
 * Combines several conditions on one attribute with OR. The filter joins each inner condition's
 * filter through the LDAP operations, while the wildcard checks and the value match hold when any
 * inner condition holds.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Holds when any of its conditions on the attribute holds: their filters are ORed, and a
    /// value matches when one of them matches it.
    /// </summary>
    internal class OrCondition : ICondition
    {
        private readonly ILdapFilterOperations _ldapOperations;
        private readonly string _attribute;
        private readonly List<ICondition> _conditions;

        public OrCondition(ILdapFilterOperations ldapOperations, string attribute, IEnumerable<ICondition> conditions)
        {
            _ldapOperations = ldapOperations;
            _attribute = attribute;
            // The caller's sequence is copied once here, so later changes to it do not alter this
            // condition.
            _conditions = new List<ICondition>(conditions);
        }

        public string Attribute
        {
            get { return _attribute; }
        }

        public LdapFilter Filter
        {
            // A new filter is built on every read.
            get { return _ldapOperations.Or(_conditions.Select(c => c.Filter)); }
        }

        public bool ContainsPSWildcards()
        {
            return _conditions.Any(c => c.ContainsPSWildcards());
        }

        public bool SupportsPSWildcards()
        {
            return _conditions.Any(c => c.SupportsPSWildcards());
        }

        public bool Match(object input)
        {
            // Any stops at the first matching condition; with no conditions the match is false.
            return _conditions.Any(c => c.Match(input));
        }
    }
}
