/*
 * Resolves an identity given as a distinguished name, canonical name, domain\account, user
 * principal name, GUID, SID or unknown string to a distinguished name, returning null when nothing
 * is found. Most forms become an LDAP equality filter that the lookup searcher runs over the
 * naming contexts; a DN is checked by binding, and an account name goes through the directory's
 * name translation. Create picks the AD LDS subclass by server type.
 */
using System;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.Utility.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class ObjectLookup : ILookup
    {
        readonly IDirectory _directory;
        readonly IDirectoryInfo _directoryInfo;
        readonly ITypeFilterBuilder _typeFilterBuilder;
        readonly ILookupSearcher _lookupSearcher;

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
            if (directory.ServerType == ServerType.Adam)
                return new AdamLookup(directory, directoryInfo, typeFilterBuilder, lookupSearcher);
            else
                return new ObjectLookup(directory, directoryInfo, typeFilterBuilder, lookupSearcher);
        }

        public string LookupDN(string distinguishedName)
        {
            try
            {
                // Binding only proves the object exists; the input string is returned unchanged,
                // and a malformed or missing DN gives null.
                using (_directory.BindToObject(distinguishedName))
                    return distinguishedName;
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

        public string LookupCanonicalName(string canonicalName)
        {
            // The search narrows by the last name component and then keeps a result only if its
            // full canonical name equals the input ignoring case, which rejects objects of the
            // same name in other containers.
            var cn = new CanonicalName(canonicalName);
            var searchRoots = DirectoryInfo.NamingContexts;
            var filter = LdapFilter.AttributeEqual("name", cn.Name);
            Func<ISearchResult,bool> matchSearchResult = sr =>
                {
                    var adsPath = new AdsPath(sr.Path);
                    return (string.Equals(adsPath.DN.CanonicalName, canonicalName, StringComparison.InvariantCultureIgnoreCase));
                };
            return _lookupSearcher.SearchForSingleObject(canonicalName, searchRoots, filter.Evaluate(), matchSearchResult);
        }

        public virtual string LookupAccountName(string accountName)
        {
            // Expects "domain\name": the text before the first backslash is the domain and the
            // text after it is the name.
            var splitter = accountName.Split('\\');
            var domainName = splitter[0];
            var name = splitter[1];
            var info = _directory.NameTranslate.TranslateNTAccount(domainName, name);
            return info.DN;
        }

        public string LookupUserPrincipalName(string userPrincipalName)
        {
            var searchRoots = DirectoryInfo.NamingContexts;
            var match = LdapFilter.AttributeEqual("userPrincipalName", userPrincipalName);
            return _lookupSearcher.SearchForFirstMatch(searchRoots, match.Evaluate());
        }

        public string LookupGuid(string guid)
        {
            var searchRoots = DirectoryInfo.NamingContexts;
            // The Guid constructor parses the string, so a malformed GUID throws FormatException
            // rather than returning null.
            var filter = LdapFilter.AttributeEqual("objectGUID", new Guid(guid));
            return _lookupSearcher.SearchForFirstMatch(searchRoots, filter.Evaluate());
        }

        public string LookupSid(string sid)
        {
            var searchRoots = DirectoryInfo.NamingContexts;
            // Likewise, a malformed SID string throws from the SecurityIdentifier constructor.
            var filter = LdapFilter.AttributeEqual("objectSid", new System.Security.Principal.SecurityIdentifier(sid));
            return _lookupSearcher.SearchForFirstMatch(searchRoots, filter.Evaluate());
        }

        public string LookupUnknown(string identity, string objectClass)
        {
            if (string.IsNullOrEmpty(identity))
                return null;

            // The type filter for objectClass is joined to both searches, so an object of another
            // class with a matching name is not returned.
            var filter = _typeFilterBuilder.GetRegularFilter(objectClass);

            //check SAM account name
            var filterLDAP = LdapFilter.And(LdapFilter.AttributeEqual("sAMAccountName", identity), filter);
            // The first pass looks only in the default search context by sAMAccountName; only when
            // it finds nothing does the second pass search every naming context by anr or name.
            var searchRoots = new[] { _directoryInfo.DefaultSearchContext };
            // The accepting predicate lets the searcher keep any result without further checks.
            var dn = _lookupSearcher.SearchForSingleObject(identity, searchRoots, filterLDAP.Evaluate(),
                                                           (x => true));
            if (dn != null)
                return dn;

            //no results from SAM: check name and ANR
            //objects with different objectClass should NOT be resolved to the same DN
            filterLDAP = LdapFilter.And(LdapFilter.Or(LdapFilter.AttributeEqual("anr", identity), LdapFilter.AttributeEqual("name", identity)), filter);
            searchRoots = _directoryInfo.NamingContexts;
            return _lookupSearcher.SearchForSingleObject(identity, searchRoots, filterLDAP.Evaluate(), (x => true));
        }
    }
}
