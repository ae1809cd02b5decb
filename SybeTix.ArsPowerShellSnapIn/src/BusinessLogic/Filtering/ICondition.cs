/*
 * Declares one attribute condition that can yield an LDAP filter or match a value directly, and
 * can report PS wildcard use and support.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ICondition
    {
        LdapFilter Filter { get; }
        bool ContainsPSWildcards();
        bool SupportsPSWildcards();
        bool Match(object input);
        string Attribute { get; }
    }
}
