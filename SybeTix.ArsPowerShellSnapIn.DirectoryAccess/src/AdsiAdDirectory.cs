/*
 * Directory bound to an Active Directory domain. Name translation goes through AdNameTranslate for
 * domainName, using the same credential as binding; the translator is created once and shared by
 * every caller of NameTranslate.
 */
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiAdDirectory : AdsiDirectory
	{
		private readonly INameTranslate _nameTranslate;

		public AdsiAdDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags, string domainName)
			: base(cred, pathBuilder, bindFlags)
		{
			_nameTranslate = new AdNameTranslate(domainName, cred);
		}

		public override ServerType ServerType
		{
			get { return ServerType.ActiveDirectory; }
		}


		public override INameTranslate NameTranslate
		{
			get { return _nameTranslate; }
		}
	}
}
