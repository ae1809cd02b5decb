/*
 * Resolves Windows security identifiers and NT4-style account names to a display name and
 * distinguished name through the ADSI NameTranslate COM object. When the directory cannot resolve
 * a name, it falls back to weaker answers instead of throwing. Each public call builds a fresh
 * translator bound to the configured domain, uses it, and releases it in a finally block. No COM
 * state is shared between calls.
 */
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi
{
	public class AdNameTranslate : INameTranslate
	{
		private readonly string _domainName;
		/// <summary>
		/// InitTranslator reads this credential to choose between binding as the current process
		/// identity and binding with an explicit user, domain and password.
		/// </summary>
		private readonly DirectoryCredential _credential;

		public AdNameTranslate(string domainName, DirectoryCredential credential)
		{
			_domainName = domainName;
			_credential = credential;
		}

		/// <summary>
		/// Tries three sources in order. First the directory, which gives the NT4 name plus the DN.
		/// Then the local machine's account lookup, which gives the name only. Last, the raw SID
		/// string such as "S-1-5-32-544" with a null DN. A COMException or
		/// IdentityNotMappedException moves on to the next step.
		/// </summary>
		public INameTranslateInfo TranslateSid(SecurityIdentifier sid)
		{
			Interop.ActiveDs.IADsNameTranslate translator = null;

			try
			{
				translator = InitTranslator();

				// try getting NT account name and distinguished name from the directory

				try
				{
					// The SID_OR_SID_HISTORY input type lets a SID that is held only in an
					// object's sIDHistory resolve as well.
					translator.Set((int)Interop.ActiveDs.ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_SID_OR_SID_HISTORY_NAME, sid.ToString());
					string ntAccountName = translator.Get((int)Interop.ActiveDs.ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4);
					string distinguishedName = translator.Get((int)Interop.ActiveDs.ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779);
					return new NameTranslateInfo(ntAccountName, distinguishedName);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					// ignore
				}

				// use machine locale

				try
				{
					// Translate asks the local machine's security subsystem, so it can name
					// accounts the directory translator failed on, but it never yields a DN.
					var displayName = sid.Translate(typeof (NTAccount));
					return new NameTranslateInfo(displayName.ToString(), null);
				}
				catch (IdentityNotMappedException)
				{}

				// use string representation
				
				return new NameTranslateInfo(sid.ToString(), null);
			}
			finally
			{
				if (translator != null)
				{
					Marshal.FinalReleaseComObject(translator);
				}
			}
		}

		public INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName)
		{
			Interop.ActiveDs.IADsNameTranslate translator = null;

			try
			{
				translator = InitTranslator();

				string ntAccountName = domainNetbiosName + "\\" + accountName;

				try
				{
					translator.Set((int)Interop.ActiveDs.ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4, ntAccountName);
					string distinguishedName = translator.Get((int)Interop.ActiveDs.ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779);
					return new NameTranslateInfo(ntAccountName, distinguishedName);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					return new NameTranslateInfo(ntAccountName, null);
				}
			}
			finally
			{
				if (translator != null)
				{
					Marshal.FinalReleaseComObject(translator);
				}
			}
		}

		private Interop.ActiveDs.IADsNameTranslate InitTranslator()
		{
			var translator = new Interop.ActiveDs.NameTranslateClass();

			// A null or empty FullUserName means Init binds as the calling process; otherwise
			// InitEx passes the user, domain and password separately.
			if (string.IsNullOrEmpty(_credential.FullUserName))
			{
				translator.Init((int)Interop.ActiveDs.ADS_NAME_INITTYPE_ENUM.ADS_NAME_INITTYPE_DOMAIN, _domainName);
			}
			else
			{
				translator.InitEx((int)Interop.ActiveDs.ADS_NAME_INITTYPE_ENUM.ADS_NAME_INITTYPE_DOMAIN, _domainName,
				                    _credential.User, _credential.Domain, _credential.GetNonSecurePassword());
			}

			return translator;
		}
	}
}
