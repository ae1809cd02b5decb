/*
 * Builds an LdapFilter on the named attribute from an identity parameter, in the same shape as the
 * SID filter builder.
 */
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IdentityLdapFilterBuilder
{
    public interface IIdentityGuidLdapFilterBuilder
    {
        LdapFilter GetFilter(
            string attributeName, 
            IIdentityParameter identityParameter);
    }
}
