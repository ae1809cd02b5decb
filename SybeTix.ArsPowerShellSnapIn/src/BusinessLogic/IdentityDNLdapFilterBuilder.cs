/*
 * Turns an identity parameter into an LDAP condition on a DN-valued attribute such as manager, by
 * resolving the identity to a distinguished name.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.Data;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class IdentityDNLdapFilterBuilder : IIdentityLdapFilterBuilder
    {
        private readonly IIdentityDNResolver _dnResolver;

        public IdentityDNLdapFilterBuilder(IIdentityDNResolver dnResolver)
        {
            _dnResolver = dnResolver;
        }

        public LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter)
        {
            // A null parameter, like an empty identity below, selects objects on which the
            // attribute is absent.
            if (identityParameter == null)
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*"));
            var identity = identityParameter.Identity;
            // Checked before the empty case: "*" selects objects that have any value for the
            // attribute.
            if (identity.Value == "*")
                return LdapFilter.AttributeEqual(attributeName, "*");
            if (string.IsNullOrEmpty(identity.Value))
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*"));

            var dn = _dnResolver.GetDN(identity);
            if (dn != null)
                return LdapFilter.AttributeEqual(attributeName, dn);

            // An identity that resolves to no DN throws instead of producing a filter that matches
            // nothing.
            throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identity.Value));
        }
    }
}
