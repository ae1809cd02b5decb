/*
 * The sequence counterpart of IObjectIdentityBuilder: each method maps many identity parameters to
 * one key type. The SidOrGuid, GuidOrDN and SecurityIdentifier sequences have the same element
 * types as parameters of IComplexFilterFactory methods, so their results can be passed straight
 * on.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectIdentityListBuilder
    {
        IEnumerable<string> GetObjectDNList(IEnumerable<IIdentityParameter> identityParameters);
        IEnumerable<SecurityIdentifier> GetObjectSidList(IEnumerable<IIdentityParameter> identityParameters);
        IEnumerable<SidOrGuid> GetObjectSidOrGuidList(IEnumerable<IIdentityParameter> identityParameters);
        IEnumerable<GuidOrDN> GetObjectGuidOrDNList(IEnumerable<IIdentityParameter> identityParameters);
    }
}
