/*
 * Declares resolving an identity parameter to the object's GUID.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IIdentityGuidResolver
    {
        Guid GetGUID(IIdentityParameter identityParameter);
    }
}
