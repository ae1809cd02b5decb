/*
 * Picks the membership enumerator that matches the connected server's type and hands it the search
 * and member configs. The AD variant also gets the searcher, config builder, cache builder and
 * class factory it uses for primaryGroupId searches. The ARS and ADAM variants need only the
 * attribute scope query. Each call builds a new enumerator, and Read itself does not query the
 * directory; the searches run when the result is enumerated.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class GroupMembershipReader : IGroupMembershipReader
	{
		#region IGroupMembershipReader Members

		public IObjectSequence Read(IDirectorySearchConfig searchConfig, IGetMemberConfig memberConfig)
		{
			// A server type other than these three throws NotImplementedException instead of
			// returning an empty sequence.
			switch (directory.ServerType)
			{
				case ServerType.AD:
					return new AdGroupMembershipEnumerator(
						searcher,
						configBuilder,
						cacheBuilder,
						classFactory,
						asq,
						searchConfig,
						memberConfig);
				case ServerType.ARS:
					return new ArsGroupMembershipEnumerator(
						asq,
						searchConfig,
						memberConfig);
				case ServerType.ADAM:
					return new AdamGroupMembershipEnumerator(
						asq,
						searchConfig,
						memberConfig);
				default:
					throw new NotImplementedException();
			}
		}

		#endregion

		#region Construction
		public GroupMembershipReader(IDirectory directory, IDirectoryObjectSearcher searcher, IDirectorySearchConfigBuilder configBuilder, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory, IAttributeScopeQuery2 asq)
		{
			this.directory = directory;
			this.searcher = searcher;
			this.configBuilder = configBuilder;
			this.cacheBuilder = cacheBuilder;
			this.classFactory = classFactory;
			this.asq = asq;
		}
		#endregion
		#region Data
		private readonly IDirectory directory;
		private readonly IDirectoryObjectSearcher searcher;
		private readonly IDirectorySearchConfigBuilder configBuilder;
		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IClassFactory classFactory;
		private readonly IAttributeScopeQuery2 asq;
		#endregion
	}
}
