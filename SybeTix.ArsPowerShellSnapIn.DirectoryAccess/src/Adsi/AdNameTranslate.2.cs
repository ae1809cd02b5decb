/*
 * Resolves a SID or a NetBIOS-qualified account name into an NT account name plus a distinguished
 * name, using the ADSI name-translate COM object bound to one domain. Each call gets a fresh
 * translator from InitTranslator and releases it in a finally block. Directory lookup failures
 * fall back to partial results with a null DN instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Interop.ActiveDs;


namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi
{
	public class AdNameTranslate : INameTranslate
	{
		private readonly string _domainName;
		private readonly DirectoryCredential _credential;

		public AdNameTranslate(string domainName, DirectoryCredential credential)
		{
			_domainName = domainName;
			_credential = credential;
		}

		public INameTranslateInfo TranslateSid(SecurityIdentifier sid)
		{
			IADsNameTranslate translator = null;
			try
			{
				// This call sits outside the inner try, so a failure to reach the domain is not
				// caught and propagates to the caller.
				translator = InitTranslator();

				try
				{
					// The SID is passed in string form, and both Get calls read this one Set
					// input: NT4 gives DOMAIN\name and 1779 gives the distinguished name.
					translator.Set( (int) ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_SID_OBJECT, sid.ToString());
					
					string displayName = translator.Get((int) ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4);
					string dn = translator.Get((int) ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779);
					return new NameTranslateInfo(displayName, dn);
				}
				catch (COMException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}

				try
				{
					// This is the fallback when the directory lookup fails: local Windows SID
					// translation gives an account name but no DN, and an unmapped SID returns its
					// own string form.
					return new NameTranslateInfo(sid.Translate(typeof(NTAccount)).ToString(), null);
				}
				catch (IdentityNotMappedException)
				{
					return new NameTranslateInfo(sid.ToString(), null);
				}
			}
			finally
			{
				if (null != translator)
					Marshal.FinalReleaseComObject(translator);
			}
		}

		public INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName)
		{
			IADsNameTranslate translator = null;
			try
			{
				translator = InitTranslator();

				string displayName = domainNetbiosName + "\\" + accountName;
				try
				{
					translator.Set((int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_NT4, displayName);
					string dn = translator.Get((int)ADS_NAME_TYPE_ENUM.ADS_NAME_TYPE_1779);
					return new NameTranslateInfo(displayName, dn);
				}
				catch (COMException)
				{
					return new NameTranslateInfo(displayName, null);
				}
			}
			finally
			{
				if (null != translator)
					Marshal.FinalReleaseComObject(translator);
			}
		}

		private IADsNameTranslate InitTranslator()
		{
			var nameTranslate = new NameTranslateClass();

			// An empty FullUserName binds with the caller's own logon; otherwise user, domain and
			// password are passed explicitly.
			if (string.IsNullOrEmpty(_credential.FullUserName))
				nameTranslate.Init((int)ADS_NAME_INITTYPE_ENUM.ADS_NAME_INITTYPE_DOMAIN, _domainName);
			else
				nameTranslate.InitEx((int)ADS_NAME_INITTYPE_ENUM.ADS_NAME_INITTYPE_DOMAIN, _domainName, _credential.User, _credential.Domain, _credential.GetNonSecurePassword());

			return nameTranslate;
		}
	}
}
