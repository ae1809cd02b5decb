/*
 * Builds an LDAP filter that compares an attribute with an identity's GUID. A value of "*" becomes
 * a presence filter and a null value becomes an absence filter. Any other value is resolved
 * through IIdentityGuidResolver and written as a quoted hex GUID; if it cannot be resolved,
 * IdentityException is thrown.
 */
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IdentityLdapFilterBuilder
{
    public class IdentityGuidLdapFilterBuilder : IIdentityLdapFilterBuilder
    {
        private readonly IIdentityGuidResolver _guidResolver;

        public IdentityGuidLdapFilterBuilder(IIdentityGuidResolver guidResolver)
        {
            _guidResolver = guidResolver;
        }

        public LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter)
        {
            IObjectIdentity identity = identityParameter.Identity;

            // The wildcard and null cases are tested before any resolution, so they never reach
            // the directory.
            if (identity.Value == "*")
            {
                return LdapFilter.AttributeEqual(attributeName, "*");
            }

            if (identity.Value == null)
            {
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*"));
            }

            var guid = _guidResolver.GetGUID(identityParameter);

            // The resolver signals "not found" with Guid.Empty rather than null.
            if (guid != System.Guid.Empty)
            {
                return LdapFilter.AttributeEqual(attributeName, QConvert.GuidToQuotedHexString(guid));
            }

            throw new IdentityException(ErrorMessage.CannotResolveGuidForIdentity(identity.Value));
        }
    }
}
