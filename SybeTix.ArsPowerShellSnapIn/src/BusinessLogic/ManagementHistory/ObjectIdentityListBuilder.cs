/*
 * Applies the single-item IObjectIdentityBuilder methods across a sequence of identity parameters,
 * with one list method per identifier kind. Each returns null for a null input, and otherwise a
 * lazy LINQ projection. Resolution, and any DirectoryObjectNotFoundException, therefore happens
 * only when the result is enumerated, and again on every enumeration.
 */
using System.Collections.Generic;
using System.Linq;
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
			// Null in gives null out, not an empty sequence, unlike the control, object and
			// operation list builders.
			return identityParameters == null ? null : 
				identityParameters.Select(identity => identityBuilder.GetObjectDN(identity));
		}

		IEnumerable<System.Security.Principal.SecurityIdentifier> IObjectIdentityListBuilder.GetObjectSidList(IEnumerable<IIdentityParameter> identityParameters)
		{
			return identityParameters == null ? null : 
				identityParameters.Select(identity => identityBuilder.GetObjectSid(identity));
		}

		IEnumerable<SidOrGuid> IObjectIdentityListBuilder.GetObjectSidOrGuidList(IEnumerable<IIdentityParameter> identityParameters)
		{
			return identityParameters == null ? null :
				identityParameters.Select(identity => identityBuilder.GetObjectSidOrGuid(identity));
		}

		IEnumerable<GuidOrDN> IObjectIdentityListBuilder.GetObjectGuidOrDNList(IEnumerable<IIdentityParameter> identityParameters)
		{
			return identityParameters == null ? null :
				identityParameters.Select(identity => identityBuilder.GetObjectGuidOrDN(identity));
		}
	}
}
