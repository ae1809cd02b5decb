/*
 * Resolves the forms a user may give for a directory object to its distinguished name, returning
 * null when nothing is found. Most lookups build an LDAP filter and hand it, with the naming
 * contexts to search, to the lookup searcher. Distinguished names are checked by binding instead.
 * Create picks AdamLookup for ADAM servers and this class for all others.
 */
using System;
using System.DirectoryServices;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
	public class ObjectLookup : ILookup
	{
		private readonly IDirectory _directory;
		private readonly IDirectoryInfo _directoryInfo;
		private readonly ITypeFilterBuilder _typeFilterBuilder;
		private readonly ILookupSearcher _lookupSearcher;

		public ObjectLookup(IDirectory directory, IDirectoryInfo directoryInfo, ITypeFilterBuilder typeFilterBuilder, ILookupSearcher lookupSearcher)
		{
			_directory = directory;
			_directoryInfo = directoryInfo;
			_typeFilterBuilder = typeFilterBuilder;
			_lookupSearcher = lookupSearcher;
		}

		protected IDirectory Directory
		{
			get { return _directory; }
		}

		protected IDirectoryInfo DirectoryInfo
		{
			get { return _directoryInfo; }
		}

		public static ILookup Create(IDirectory directory, IDirectoryInfo directoryInfo, ITypeFilterBuilder typeFilterBuilder, ILookupSearcher lookupSearcher)
		{
			var serverType = directory.ServerType;
			switch (serverType)
			{
				case ServerType.AD:
					return new ObjectLookup(directory, directoryInfo, typeFilterBuilder, lookupSearcher);
				case ServerType.ADAM:
					return new AdamLookup(directory, directoryInfo, typeFilterBuilder, lookupSearcher);
				default:
					return new ObjectLookup(directory, directoryInfo, typeFilterBuilder, lookupSearcher);
			}
		}

		/// <summary>
		/// Binding succeeds only for an existing object. A bad path, bad DN syntax or a missing
		/// object gives null; any other exception propagates.
		/// </summary>
		public string LookupDN(string distinguishedName)
		{
			try
			{
				using (_directory.BindToObject(distinguishedName))
				{
					// it succeeded, so the object exists
					return distinguishedName;
				}
			}
			catch (InvalidPathnameException)
			{
				return null;
			}
			catch (InvalidDNSyntaxException)
			{
				return null;
			}
			catch (ObjectNotFoundException)
			{
				return null;
			}
		}

		public string LookupDeletedDN(string distinguishedName)
		{
			try
			{
				using (var ds = _directory.FastBindToObject(distinguishedName))
				using (var searcher = ds.GetSearcher())
				{
					// Tombstone search with base scope checks only the object at that DN, deleted
					// objects included. Any directory access error gives null.
					searcher.Tombstone = true;
					searcher.SearchScope = SearchScope.Base;
					searcher.AddAttributeToLoad("objectClass");
					return searcher.FindOne() == null ? null : distinguishedName;
				}
			}
			catch (DirectoryAccessException)
			{
				return null;
			}
		}

		/// <summary>
		/// Searches every naming context for objects whose name attribute matches the
		/// CanonicalName's Name. It then keeps only results whose DN converts back to the same
		/// canonical name, ignoring case.
		/// </summary>
		public string LookupCanonicalName(string rawCanonicalName)
		{
			var canonicalName = RemoveExceedingTrailingSlash(rawCanonicalName);
			var name = new CanonicalName(canonicalName).Name;
			var namingContexts = this.DirectoryInfo.NamingContexts;
			var filter = LdapFilter.AttributeEqual("name", name);
			Func<ISearchResult, bool> predicate =
				sr =>
					{
						var adsPath = new AdsPath(sr.Path);
						return string.Equals(adsPath.DN.CanonicalName, canonicalName, StringComparison.InvariantCultureIgnoreCase);
					};
			return _lookupSearcher.SearchForSingleObject(canonicalName, namingContexts, filter.Evaluate(), predicate);
		}

		/// <summary>
		/// Drops trailing slashes unless the string has only one slash. For example, "corp/Users/"
		/// becomes "corp/Users", "corp/" stays, and "corp/Users//" loses both slashes.
		/// </summary>
		private static string RemoveExceedingTrailingSlash(string canonicalName)
		{
			if (string.IsNullOrEmpty(canonicalName))
				return canonicalName;

			var lastChar = canonicalName[canonicalName.Length - 1];
			if (lastChar != '/')
				return canonicalName;

			var slashCount = canonicalName.Where(a => a == '/').Count();
			if (slashCount == 1)
				return canonicalName;

			return canonicalName.TrimEnd('/');
		}

		public virtual string LookupAccountName(string accountName)
		{
			// Expects "DOMAIN\name". Text without a backslash makes split[1] throw, and parts
			// after a second backslash are ignored.
			var split = accountName.Split('\\');
			var domainFlatName = split[0];
			var samAccountName = split[1];
			var info = this.Directory.NameTranslate.TranslateNTAccount(domainFlatName, samAccountName);
			return info.DN;
		}

		public string LookupUserPrincipalName(string userPrincipalName)
		{
			var namingContexts = this.DirectoryInfo.NamingContexts;
			// The UPN is escaped before it goes into the filter, and the first match across the
			// naming contexts is returned.
			var filter = LdapFilter.AttributeEqual("userPrincipalName", SybeTixServer.LdapFilter.EscapeStringValue(userPrincipalName));
			return _lookupSearcher.SearchForFirstMatch(namingContexts, filter.Evaluate());
		}

		public string LookupGuid(string guid)
		{
			var namingContexts = this.DirectoryInfo.NamingContexts;
			// new Guid throws FormatException on text that is not a GUID; otherwise the filter
			// gets the Guid itself.
			var filter = LdapFilter.AttributeEqual("objectGUID", new Guid(guid));
			return _lookupSearcher.SearchForFirstMatch(namingContexts, filter.Evaluate());
		}

		public string LookupSid(string sid)
		{
			var namingContexts = this.DirectoryInfo.NamingContexts;
			// The SecurityIdentifier constructor throws on text that is not a valid SID.
			var filter = LdapFilter.AttributeEqual("objectSid", new System.Security.Principal.SecurityIdentifier(sid));
			return _lookupSearcher.SearchForFirstMatch(namingContexts, filter.Evaluate());
		}

		/// <summary>
		/// Tries an exact sAMAccountName match in the default search context first. It then falls
		/// back to anr or name across all naming contexts, and both searches are limited by the
		/// type filter for objectClass.
		/// </summary>
		public string LookupUnknown(string identity, string objectClass)
		{
			if (string.IsNullOrEmpty(identity))
				return null;

			var typeFilter = _typeFilterBuilder.GetRegularFilter(objectClass);
			
			// An identity containing * goes straight to the anr-or-name search.
			if (!identity.Contains("*"))
			{
				var samAccNameFilter = LdapFilter.And(
					LdapFilter.AttributeEqual("sAMAccountName", identity), 
					typeFilter);
				var defaultSearchContext = new [] { _directoryInfo.DefaultSearchContext };
				// The x => true predicate accepts every result the searcher returns.
				var searchResult = _lookupSearcher.SearchForSingleObject(identity, defaultSearchContext, samAccNameFilter.Evaluate(), x => true);
				if (searchResult != null)
					return searchResult;
			}

			var anrAndNameFilter = LdapFilter.And(
				LdapFilter.Or(
					LdapFilter.AttributeEqual("anr", identity), 
					LdapFilter.AttributeEqual("name", identity)),
				typeFilter);
			var namingContexts = _directoryInfo.NamingContexts;
			return _lookupSearcher.SearchForSingleObject(identity, namingContexts, anrAndNameFilter.Evaluate(), x => true);
		}
	}
}
