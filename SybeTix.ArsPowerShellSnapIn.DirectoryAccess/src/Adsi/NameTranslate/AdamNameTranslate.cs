/*
 * Name translation for the Adam server type that does no lookup: a SID is reported as its own
 * string form with a null DN.
 */
using System;
using System.Security.Principal;


namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi.NameTranslate
{
	public class AdamNameTranslate : INameTranslate
	{
		public INameTranslateInfo TranslateSid(SecurityIdentifier sid)
		{
			return new NameTranslateInfo(sid.ToString(), null);
		}

		public INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName)
		{
			throw new NotImplementedException();
		}
	}
}
