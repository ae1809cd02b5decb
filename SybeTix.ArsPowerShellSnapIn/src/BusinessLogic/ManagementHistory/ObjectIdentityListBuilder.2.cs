/*
 * Maps sequences of identity parameters to sequences of resolved DNs, GUID strings, SIDs, or mixed
 * SidOrGuid and GuidOrDN holders, one result per input. Each element is handed to the
 * single-identity builder. A null input returns null rather than an empty sequence. Because the
 * results come from LINQ Select, nothing is resolved until the caller enumerates them. Each
 * enumeration resolves every element again, and DirectoryObjectNotFoundException surfaces only at
 * that point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class ObjectIdentityListBuilder : IObjectIdentityListBuilder
    {
        private readonly IObjectIdentityBuilder identityBuilder;

        public ObjectIdentityListBuilder(IObjectIdentityBuilder identityBuilder)
        {
            this.identityBuilder = identityBuilder;
        }

        IEnumerable<string> IObjectIdentityListBuilder.GetObjectDNList(IEnumerable<IIdentityParameter> identityParameters)
        {
            return (identityParameters != null) 
                ? identityParameters.Select(identity => identityBuilder.GetObjectDN(identity)) 
                : null;
        }

        public IEnumerable<string> GetObjectGuidList(IEnumerable<IIdentityParameter> identityParameters)
        {
            // GUIDs come back as strings through Guid.ToString, which gives the default hyphenated
            // form of 32 hex digits.
            return (identityParameters != null) 
                ? identityParameters.Select(identity => identityBuilder.GetObjectGuid(identity).ToString()) 
                : null;
        }

        IEnumerable<SecurityIdentifier> IObjectIdentityListBuilder.GetObjectSidList(IEnumerable<IIdentityParameter> identityParameters)
        {
            return (identityParameters != null) 
                ? identityParameters.Select(identity => identityBuilder.GetObjectSid(identity)) 
                : null;
        }

        IEnumerable<SidOrGuid> IObjectIdentityListBuilder.GetObjectSidOrGuidList(IEnumerable<IIdentityParameter> identityParameters)
        {
            return (identityParameters != null) 
                ? identityParameters.Select(identity => identityBuilder.GetObjectSidOrGuid(identity)) 
                : null;
        }

        IEnumerable<GuidOrDN> IObjectIdentityListBuilder.GetObjectGuidOrDNList(IEnumerable<IIdentityParameter> identityParameters)
        {
            return (identityParameters != null) 
                ? identityParameters.Select(identity => identityBuilder.GetObjectGuidOrDN(identity)) 
                : null;
        }
    }
}
