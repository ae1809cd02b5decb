/*
 * Translates SIDs and NetBIOS account names through an EDSILookup COM object initialized against
 * the given server, instead of through domain name-translate. Every call initializes a new lookup
 * object with the stored credential. Each COM object it touches is released in nested finally
 * blocks: items first, then lists, then the lookup. Empty results return the input as the name
 * with a null DN.
 */
using System;
using System.Runtime.InteropServices;

using Interop.ArsAdsi;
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

		public INameTranslateInfo TranslateSid(SecurityIdentifier sid)
		{
			IEDMLookup edmLookup = null;
			try
			{
				edmLookup = InitEDMLookup();

				byte[] binarySid = new byte[sid.BinaryLength];
				sid.GetBinaryForm(binarySid, 0);

				IEDMLookupInfoList lookupResult = null;
				try
				{
					lookupResult = edmLookup.LookupSIDs(sid.ToString());
					// Every branch of the loop body returns, so only the first lookup entry is
					// examined; an empty list falls through to the raw SID string below.
					foreach (IEDMLookupInfo item in lookupResult)
					{
						try
						{
							// A backslash means PrintableName is already in DOMAIN\name form, so
							// it is used together with the entry's DN.
							if (item.PrintableName.Contains(@"\"))
							{
								return new NameTranslateInfo(item.PrintableName, item.DN);
							}

							// try to resolve SID through the AD naming technique
							try
							{
								IdentityReference ir = sid.Translate(typeof(NTAccount));
								return new NameTranslateInfo(ir.Value, null);
							}
							catch (Exception)
							{
								// Any failure of the local translation falls back to the entry's
								// own name and DN.
								return new NameTranslateInfo(item.PrintableName, item.DN);
							}
						}
						finally
						{
							if (null != item)
							{
								Marshal.FinalReleaseComObject(item);
							}
						}

					}
				}
				finally
				{
					if (null != lookupResult)
					{
                         Marshal.FinalReleaseComObject(lookupResult);
					}

				}

				return new NameTranslateInfo(sid.ToString(), null);
			}
			finally
			{
				if (null != edmLookup) Marshal.FinalReleaseComObject(edmLookup);
			}
		}

		public INameTranslateInfo TranslateNTAccount(string domainNetbiosName, string accountName)
		{
			IEDMLookup edmLookup = null;
			try
			{
				edmLookup = InitEDMLookup();
				string displayName = domainNetbiosName + "\\" + accountName;
				IEDMReverseLookupInfoList reverseLookupResult = null;
				try
				{
					reverseLookupResult = edmLookup.ReverseLookup(domainNetbiosName, accountName);
					// Only the first reverse-lookup entry is used, and its DN is paired with the
					// name built above; for example, "CORP" and "svc" give "CORP\svc".
					foreach (IEDMReverseLookupInfo item in reverseLookupResult)
					{
						try
						{
							string dn = item.DN;
							return new NameTranslateInfo(displayName, dn);
						}
						finally
						{
							if (null != item)
							{
								Marshal.FinalReleaseComObject(item);
							}
						}
					}

					return new NameTranslateInfo(displayName, null);

				}
				finally
				{
					if (null != reverseLookupResult)
					{
						 Marshal.FinalReleaseComObject(reverseLookupResult);
					}
				}
			}
			finally
			{
				if (null != edmLookup) Marshal.FinalReleaseComObject(edmLookup);
			}
		}

		private IEDMLookup InitEDMLookup()
		{
			IEDMLookup edmLookup;
			var ec = new EDSILookupClass();
			ec.Initialize2(_serverName, _credential.FullUserName, _credential.GetNonSecurePassword(), 0x8000);
			edmLookup = ec;
			return edmLookup;
		}
	}
}
