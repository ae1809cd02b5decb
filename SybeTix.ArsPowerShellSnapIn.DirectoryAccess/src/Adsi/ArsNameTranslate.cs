/*
 * Resolves SIDs and NT4 account names through the ArsAdsi EDM lookup COM object on the configured
 * server, rather than through the ADSI NameTranslate object. Each call creates and initializes its
 * own lookup object and reads at most the first result of the returned list. The item, the list
 * and the lookup are released in nested finally blocks, so each COM reference is freed even on the
 * early return from inside the loop.
 */
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi
{
	public class ArsNameTranslate : INameTranslate
	{
		private readonly string _serverName;
		private readonly DirectoryCredential _credential;

		public ArsNameTranslate(string serverName, DirectoryCredential credential)
		{
			_serverName = serverName;
			_credential = credential;
		}

		/// <summary>
		/// Returns the PrintableName and DN of the first lookup result. An empty result list falls
		/// through to the SID string with a null DN. COM exceptions from the lookup are not caught
		/// here and reach the caller.
		/// </summary>
		public INameTranslateInfo TranslateSid(SecurityIdentifier sid)
		{
			Interop.ArsAdsi.IEDMLookup lookup = null;

			try
			{
				lookup = InitEDMLookup();

				var SIDBlob = new byte[sid.BinaryLength];
				sid.GetBinaryForm(SIDBlob, 0);
				
				Interop.ArsAdsi.IEDMLookupInfoList resultList = null;

				try
				{
					resultList = lookup.LookupSIDs(sid.ToString());

					foreach (Interop.ArsAdsi.IEDMLookupInfo info in resultList)
					{
						try
						{
							// The finally block still runs on this return, so the item is released
							// before the caller sees the result.
							return new NameTranslateInfo(info.PrintableName, info.DN);
						}
						finally
						{
							if (info != null)
							{
								Marshal.FinalReleaseComObject(info);
							}
						}
					}
				}
				finally
				{
					if (resultList != null)
					{
						Marshal.FinalReleaseComObject(resultList);
					}
				}

				return new NameTranslateInfo(sid.ToString(), null);
			}
			finally
			{
				if (lookup != null)
				{
					Marshal.FinalReleaseComObject(lookup);
				}
			}
		}

		/// <summary>
		/// Always returns domain\account as the name. The DN comes from the first reverse-lookup
		/// result, or is null when the list is empty.
		/// </summary>
		public INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName)
		{
			Interop.ArsAdsi.IEDMLookup lookup = null;

			try
			{
				lookup = InitEDMLookup();

				var ntAccountName = domainNetbiosName + "\\" + accountName;

				Interop.ArsAdsi.IEDMReverseLookupInfoList resultList = null;

				try
				{
					resultList = lookup.ReverseLookup(domainNetbiosName, accountName);

					foreach (Interop.ArsAdsi.IEDMReverseLookupInfo info in resultList)
					{
						try
						{
							var distinguishedName = info.DN;
							return new NameTranslateInfo(ntAccountName, distinguishedName);
						}
						finally
						{
							if (info != null)
							{
								Marshal.FinalReleaseComObject(info);
							}
						}
					}

					return new NameTranslateInfo(ntAccountName, null);
				}
				finally
				{
					if (resultList != null)
					{
						Marshal.FinalReleaseComObject(resultList);
					}
				}
			}
			finally
			{
				if (lookup != null)
				{
					Marshal.FinalReleaseComObject(lookup);
				}
			}
		}

		private Interop.ArsAdsi.IEDMLookup InitEDMLookup()
		{
			var lookup = new Interop.ArsAdsi.EDSILookupClass();
			// Unlike AdNameTranslate, credentials are passed as the combined FullUserName plus
			// password, and they are passed even when the user name is empty.
			lookup.Initialize2(_serverName, _credential.FullUserName, _credential.GetNonSecurePassword(), (int)Interop.ArsAdsi.EDM_ENV_OPTION_FLAGS.EDM_ENV_OPT_NO_LDAP);

			return lookup;
		}
	}
}
