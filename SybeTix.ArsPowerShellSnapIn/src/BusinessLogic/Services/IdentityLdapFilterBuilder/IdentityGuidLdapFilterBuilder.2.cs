/*
 * Builds an LDAP filter that matches an attribute against an identity: "*" yields a presence test,
 * a null value an absence test, and anything else is resolved to a GUID and compared as a quoted
 * hex string.
 */
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IdentityLdapFilterBuilder
{
    public class IdentityGuidLdapFilterBuilder : IIdentityGuidLdapFilterBuilder, IIdentityLdapFilterBuilder
    {
        readonly IIdentityGuidResolver _guidResolver;

        public IdentityGuidLdapFilterBuilder(IIdentityGuidResolver guidResolver)
        {
            _guidResolver = guidResolver;
        }

        public LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter)
        {
            var identity = identityParameter.Identity;
            if (identity.Value == "*")
                return LdapFilter.AttributeEqual(attributeName, "*");

            if (identity.Value == null)
            {
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*"));
            }
            var objectGuid = _guidResolver.GetGUID(identityParameter);
            if (objectGuid != System.Guid.Empty)
                return LdapFilter.AttributeEqual(attributeName, QConvert.GuidToQuotedHexString(objectGuid));

            // Guid.Empty from the resolver means the identity could not be resolved, so an
            // IdentityException is thrown instead of a filter.
            throw new IdentityException(ErrorMessage.CannotResolveGuidForIdentity(identity.Value));
        }
    }
}
