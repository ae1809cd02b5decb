/*
 * Declares how an object class name becomes an LDAP filter, in separate regular and tombstone
 * forms.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ITypeFilterBuilder
    {
        LdapFilter GetRegularFilter(string objectClass);
        LdapFilter GetTombstoneFilter(string objectClass);
    }
}
