/*
 * Builds object-class LDAP filters, separately for regular and tombstone objects.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ITypeFilterBuilder
    {
        LdapFilter GetRegularFilter(string objectClass);
        LdapFilter GetTombstoneFilter(string objectClass);
    }
}
