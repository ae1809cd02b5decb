/*
 * Builds an LdapFilter that tests the named attribute against an identity parameter.
 */
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IIdentitySidLdapFilterBuilder
    {
        LdapFilter GetFilter(
            string attributeName, 
            IIdentityParameter identityParameter);
    }
}
