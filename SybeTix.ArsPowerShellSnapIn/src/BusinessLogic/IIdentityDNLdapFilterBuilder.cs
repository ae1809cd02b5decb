/*
 * Turns an identity parameter into an LDAP filter on the named attribute.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using SybeTix.ArsPowerShellSnapIn.Data;

    public interface IIdentityDNLdapFilterBuilder
    {
        LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter);
    }
}
