/*
 * Resolves an IIdentityParameter to a Guid.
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
