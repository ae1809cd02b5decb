/*
 * Directory for the Adam server type. Its translator never queries the server, so SIDs come back
 * as their string form with no DN. One translator instance is created in the constructor and
 * reused.
 */
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi.NameTranslate;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiAdamDirectory : AdsiDirectory
	{
		private readonly INameTranslate _nameTranslate;

		public AdsiAdamDirectory(DirectoryCredential cred, AdsPathBuilder pathBuilder, AuthenticationTypes bindFlags)
			: base(cred, pathBuilder, bindFlags)
		{
			_nameTranslate = new AdamNameTranslate();
		}

		public override ServerType ServerType
		{
			get { return ServerType.Adam; }
		}

		public override INameTranslate NameTranslate
		{
			get { return _nameTranslate; }
		}
	}
}
