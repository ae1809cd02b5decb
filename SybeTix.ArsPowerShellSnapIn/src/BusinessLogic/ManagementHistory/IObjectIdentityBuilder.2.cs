/*
 * Resolves an identity parameter to one identifier form of the object: its DN, GUID or SID, or a
 * combined SidOrGuid or GuidOrDN value.
 */
using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectIdentityBuilder
    {
        string GetObjectDN(IIdentityParameter identityParameter);

        Guid GetObjectGuid(IIdentityParameter identityParameter);

        SecurityIdentifier GetObjectSid(IIdentityParameter identityParameter);

        SidOrGuid GetObjectSidOrGuid(IIdentityParameter identityParameter);

        GuidOrDN GetObjectGuidOrDN(IIdentityParameter identityParameter);
    }
}
