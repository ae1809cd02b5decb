/*
 * Name translation used by AdsiAdamDirectory: SIDs come back as their string form with no DN, and
 * account-name lookup always throws NotSupportedException.
 */
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi
{
	namespace NameTranslate
	{
		public class AdamNameTranslate : INameTranslate
		{
			public INameTranslateInfo TranslateSid(SecurityIdentifier sid)
			{
				return new NameTranslateInfo(sid.ToString(), null);
			}

			public INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName)
			{
				throw new System.NotSupportedException();
			}
		}
	}
}
