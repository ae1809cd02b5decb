/*
 * Declares resolving an identity parameter to the object's SecurityIdentifier.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IIdentitySidResolver
    {
        SecurityIdentifier GetSID(IIdentityParameter identityParameter);
    }
}
