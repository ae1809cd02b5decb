/*
 * Lists the members of a group on an ARS server, always through a single SearchDirect on the
 * member attribute. The nested flag does not switch to SearchAll as the other enumerators do.
 * Instead it changes which request controls accompany the query. Results are yielded unchanged and
 * lazily.
 */
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class ArsGroupMembershipEnumerator : IObjectSequence
	{
		#region IEnumerable<IObjectCache> Members

		public IEnumerator<IObjectCache> GetEnumerator()
		{
			string groupDN = getMemberConfig.GroupDN;
			bool nested = getMemberConfig.Nested;

			// Both arrays carry PrimaryGroup-GetData set to 1. A nested request adds
			// IndirectMembership-GetData, also set to 1, as a second control.
			var controls = !nested
				? new[]
				  	{
				  		new ControlImpl
				  			{
				  				Name = "PrimaryGroup-GetData",
				  				Value = "1"
				  			}
				  	}
				: new[]
				  	{
				  		new ControlImpl
				  			{
				  				Name = "PrimaryGroup-GetData",
				  				Value = "1"
				  			},
				  		new ControlImpl
				  			{
				  				Name = "IndirectMembership-GetData",
				  				Value = "1"
				  			}
				  	};

			foreach (var member in asq.SearchDirect(searchConfig, groupDN, "member", controls))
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
		public ArsGroupMembershipEnumerator(IAttributeScopeQuery2 asq, IDirectorySearchConfig searchConfig, IGetMemberConfig getMemberConfig)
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
