/*
 * A named set of conditions that yields one LDAP filter under a wildcard mode, or matches a single
 * attribute value in memory.
 */
using System.Collections;
using System.Collections.Generic;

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
