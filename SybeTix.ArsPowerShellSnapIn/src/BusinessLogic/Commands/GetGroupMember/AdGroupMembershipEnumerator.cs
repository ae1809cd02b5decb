/*
 * Lists the members of an Active Directory group, adding objects whose primaryGroupId equals a
 * group's primary group token. GetEnumerator first walks the asq member results, nested or direct
 * depending on the member config. For nested runs it also searches the primary members of each
 * member it meets. It ends with the primary members of the target group itself. A case-insensitive
 * set of DNs, shared across these passes, stops an object from being yielded twice. Results are
 * produced lazily, so no directory query runs until the sequence is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class AdGroupMembershipEnumerator : IObjectSequence
	{
		/// <summary>
		/// Loads the object at groupDN and searches only if its most specific objectClass is group.
		/// The search uses the shared search config plus a primaryGroupId filter equal to the
		/// group's token. Any other object yields nothing, so the method can safely be called on
		/// every member DN.
		/// </summary>
		private IEnumerable<IObjectCache> GetPrimaryMembership(string groupDN)
		{
			var groupCache = cacheBuilder.FromDN(groupDN);
			var group = classFactory.GetGroup(groupCache);

			if (string.Equals(
				group.ObjectClass,
				"group",
				StringComparison.InvariantCultureIgnoreCase))
			{
				var filter = LdapFilter.AttributeEqual(
					"primaryGroupId",
					group.PrimaryGroupToken.ToString());

				var config = configBuilder.AddFilter(searchConfig, filter);
				foreach (var memberCache in searcher.Search(config))
				{
					yield return memberCache;
				}
			}
		}

		#region IEnumerable<IObjectCache> Members

		public IEnumerator<IObjectCache> GetEnumerator()
		{
			var memberHash = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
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

			foreach (var cache in members)
			{
				string dn = cache.Path.DN.ToString();
				// DNs are compared ignoring case, so a user reached both directly and through a
				// nested group is yielded only once.
				if (!memberHash.Contains(dn))
				{
					yield return cache;
				}
				memberHash.Add(cache.Path.DN.ToString());

				if (nested)
				{
					foreach (var primaryMember in GetPrimaryMembership(cache.Path.DN.ToString()))
					{
						string primaryMemberDN = primaryMember.Path.DN.ToString();
						if (!memberHash.Contains(primaryMemberDN))
						{
							yield return primaryMember;
						}
						memberHash.Add(primaryMemberDN);
					}
				}
			}

			// The target group's own primary members come last; they are checked against the set
			// but not added to it.
			foreach (var member in GetPrimaryMembership(groupDN))
			{
				string memberDN = member.Path.DN.ToString();
				if (!memberHash.Contains(memberDN))
				{
					yield return member;
				}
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
		public AdGroupMembershipEnumerator(IDirectoryObjectSearcher searcher, IDirectorySearchConfigBuilder configBuilder, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory, IAttributeScopeQuery2 asq, IDirectorySearchConfig searchConfig, IGetMemberConfig getMemberConfig)
		{
			this.searcher = searcher;
			this.configBuilder = configBuilder;
			this.cacheBuilder = cacheBuilder;
			this.classFactory = classFactory;
			this.asq = asq;
			this.searchConfig = searchConfig;
			this.getMemberConfig = getMemberConfig;
		}
		#endregion

		#region Data
		private readonly IDirectoryObjectSearcher searcher;
		private readonly IDirectorySearchConfigBuilder configBuilder;
		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IClassFactory classFactory;
		private readonly IAttributeScopeQuery2 asq;
		private readonly IDirectorySearchConfig searchConfig;
		private readonly IGetMemberConfig getMemberConfig;
		#endregion
	}
}
