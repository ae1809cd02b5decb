/*
 * List counterpart of the identity builder: resolves a sequence of identity parameters to DNs,
 * GUIDs, SIDs, SidOrGuid or GuidOrDN values.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectIdentityListBuilder
    {
        IEnumerable<string> GetObjectDNList(IEnumerable<IIdentityParameter> identityParameters);

        /// <summary>
        /// GUIDs come back as strings here, while the single-object builder returns Guid values.
        /// </summary>
        IEnumerable<string> GetObjectGuidList(IEnumerable<IIdentityParameter> identityParameters);

        IEnumerable<SecurityIdentifier> GetObjectSidList(IEnumerable<IIdentityParameter> identityParameters);

        IEnumerable<SidOrGuid> GetObjectSidOrGuidList(IEnumerable<IIdentityParameter> identityParameters);

        IEnumerable<GuidOrDN> GetObjectGuidOrDNList(IEnumerable<IIdentityParameter> identityParameters);
    }
}
