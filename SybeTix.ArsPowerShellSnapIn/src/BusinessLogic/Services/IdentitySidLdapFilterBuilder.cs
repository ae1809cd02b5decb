/*
 * Builds an LDAP filter that compares an attribute with an identity's SID. A value of "*" becomes
 * a presence filter and a null value becomes an absence filter. Any other value is resolved
 * through IIdentitySidResolver and written in quoted hex form; if it cannot be resolved,
 * IdentityException is thrown.
 */
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class IdentitySidLdapFilterBuilder : IIdentityLdapFilterBuilder
    {
        private readonly IIdentitySidResolver _sidResolver;

        public IdentitySidLdapFilterBuilder(IIdentitySidResolver sidResolver)
        {
            _sidResolver = sidResolver;
        }

        public LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter)
        {
            IObjectIdentity identity = identityParameter.Identity;

            // These special values are handled first, so they never cause a SID lookup.
            if (identity.Value == "*")
            {
                return LdapFilter.AttributeEqual(attributeName, "*");
            }

            if (identity.Value == null)
            {
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*"));
            }

            var sid = _sidResolver.GetSID(identityParameter);

            // The SID resolver reports failure with null.
            if (sid != null)
            {
                return LdapFilter.AttributeEqual(attributeName, QConvert.SidToQuotedHexString(sid));
            }

            throw new IdentityException(ErrorMessage.CannotResolveSidForIdentity(identity.Value));
        }
    }
}
