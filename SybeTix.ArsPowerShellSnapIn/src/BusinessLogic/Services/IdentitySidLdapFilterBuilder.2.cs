/*
 * Builds an LDAP filter that matches an attribute against the SID of a given identity, with
 * special handling for "any value" and "no value".
 */
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class IdentitySidLdapFilterBuilder : IIdentitySidLdapFilterBuilder, IIdentityLdapFilterBuilder
    {
        readonly IIdentitySidResolver _sidResolver;

        public IdentitySidLdapFilterBuilder(IIdentitySidResolver sidResolver)
        {
            _sidResolver = sidResolver;
        }

        /// <summary>
        /// Same rules as the GUID builder, except that a failed lookup shows up as a null SID.
        /// </summary>
        public LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter)
        {
            var identity = identityParameter.Identity;
            // "*" gives a presence filter, which matches any object that has the attribute set.
            if (identity.Value == "*")
                return LdapFilter.AttributeEqual(attributeName, "*");
            if (identity.Value == null)
            {
                // A null identity matches only objects where the attribute is absent.
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*"));
            }
            var objectSid = _sidResolver.GetSID(identityParameter);
            if (objectSid != null)
                return LdapFilter.AttributeEqual(attributeName, QConvert.SidToQuotedHexString(objectSid));

            // Reached only when the resolver returns null.
            throw new IdentityException(ErrorMessage.CannotResolveSidForIdentity(identity.Value));
        }
    }
}
