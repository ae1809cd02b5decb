/*
 * Active Directory directory reached through a global catalog; it differs from its base only by
 * reporting IsGlobalCatalog as true.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiGCDirectory : AdsiAdDirectory
	{
		public AdsiGCDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags, string domainName)
			: base(cred, pathBuilder, bindFlags, domainName)
		{
		}

		public override bool IsGlobalCatalog
		{
			get { return true; }
		}
	}
}
