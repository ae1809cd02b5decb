/*
 * One attribute condition, given as an LDAP filter or matched against a value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ICondition
    {
        string Attribute { get; }
        LdapFilter Filter { get; }

        bool ContainsPSWildcards();
        bool SupportsPSWildcards();
        bool Match(object input);
    }
}
