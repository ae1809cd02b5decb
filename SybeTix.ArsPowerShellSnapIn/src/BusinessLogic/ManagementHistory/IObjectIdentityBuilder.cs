/*
 * Declares resolving one identity parameter to a DN, a SecurityIdentifier, a SidOrGuid or a
 * GuidOrDN. The last two are the key types that the operation filter builders in SearchFilters
 * take.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectIdentityBuilder
    {
        string GetObjectDN(IIdentityParameter identityParameter);
        SecurityIdentifier GetObjectSid(IIdentityParameter identityParameter);
        SidOrGuid GetObjectSidOrGuid(IIdentityParameter identityParameter);
        GuidOrDN GetObjectGuidOrDN(IIdentityParameter identityParameter);
    }
}
