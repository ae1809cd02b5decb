/*
 * Declares a set of conditions looked up by attribute name. One combined LDAP filter is built from
 * them for a given wildcard mode, and a single attribute value can be matched against them.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface IConditions
    {
        int Count { get; }
        ICondition Get(string name);
        LdapFilter GetFilter(WildcardMode wildcardMode);
        IEnumerable<string> AttributeNames { get; }
        IEnumerable<ICondition> Conditions { get; }
        bool Match(string attributeName, object attributeValue, WildcardMode wildcardMode);
    }
}
