/*
 * Immutable result pair of a name translation. NTAccountName may hold DOMAIN\name, a bare account
 * name or a raw SID string, and DN is null when unresolved.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi
{
	internal class NameTranslateInfo : INameTranslateInfo
	{
		private readonly string _displayName;
		private readonly string _dn;

		public NameTranslateInfo(string displayName, string dn)
		{
			_displayName = displayName;
			_dn = dn;
		}

		public string NTAccountName
		{
			get { return _displayName; }
		}
		
		public string DN
		{
			get { return _dn; }
		}
	}
}
