/*
 * Lists the members of an ADAM group by passing the member attribute query through unchanged. A
 * nested request uses SearchAll and a direct one uses SearchDirect, both with no controls. Unlike
 * the AD enumerator, there is no primaryGroupId search and no removal of duplicate DNs. Whatever
 * the query returns is yielded as is, and only when the sequence is enumerated.
 */
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class AdamGroupMembershipEnumerator : IObjectSequence
	{
		#region IEnumerable<IObjectCache> Members

		public IEnumerator<IObjectCache> GetEnumerator()
		{
			string groupDN = getMemberConfig.GroupDN;
			bool nested = getMemberConfig.Nested;

			var controls = new IControl[] { };
			var members = nested
				? asq.SearchAll(
					searchConfig,
					groupDN,
					"member",
					controls)
				: asq.SearchDirect(
				searchConfig,
				groupDN,
				"member",
				controls);

			foreach (var member in members)
			{
				yield return member;
			}
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{

		}

		#endregion

		#region Construction
		public AdamGroupMembershipEnumerator(IAttributeScopeQuery2 asq, IDirectorySearchConfig searchConfig, IGetMemberConfig getMemberConfig)
		{
			this.asq = asq;
			this.searchConfig = searchConfig;
			this.getMemberConfig = getMemberConfig;
		}
		#endregion

		#region Data
		private readonly IAttributeScopeQuery2 asq;
		private readonly IDirectorySearchConfig searchConfig;
		private readonly IGetMemberConfig getMemberConfig;
		#endregion
	}
}
