/*
 * Resolves directory objects by searching each context DN in turn with a given LDAP filter.
 * SearchForSingleObject collects the matches that pass the client-side predicate across all
 * contexts and throws as soon as a second one appears. SearchForFirstMatch returns the DN of the
 * first raw result found. Both return null when nothing matches, and both dispose each bound
 * object, searcher and result set.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    using System;
    using System.Collections.Generic;
    using DirectoryAccess;
    using Utility;

    public class LookupSearcher : ILookupSearcher
    {
        private readonly IDirectory _directory;

        public LookupSearcher(IDirectory directory)
        {
            _directory = directory;
        }

        public string SearchForSingleObject(
            string identity, 
            IEnumerable<string> contexts, 
            string ldapFilter, 
            Func<ISearchResult, bool> clientFilter)
        {
            var objectDNs = new List<string>();

            foreach (var context in contexts)
            {
                using (var baseObject = _directory.FastBindToObject(context))
                using (var searcher = baseObject.GetSearcher())
                {
                    searcher.Filter = ldapFilter;
                    using (var searchResults = searcher.FindAll())
                    {
                        foreach (ISearchResult searchResult in searchResults)
                        {
                            // Results rejected by clientFilter are never counted, so only accepted
                            // matches can make the identity ambiguous.
                            if (clientFilter(searchResult))
                            {
                                objectDNs.Add(searchResult.Path);
                            }

                            // Because this check is inside the loop, a second accepted match, even
                            // in a later context, throws IdentityException at once without reading
                            // further results.
                            if (objectDNs.Count > 1)
                            {
                                throw new IdentityException(ErrorMessage.AmbiguousIdentity(identity));
                            }
                        }
                    }
                }
            }

            if (objectDNs.Count == 0)
            {
                return null;
            }

            // Search results carry an ADs path, and AdsPath reduces it to the distinguished name
            // returned to the caller.
            var path = new AdsPath(objectDNs[0]);
            return path.DN.ToString();
        }

        public string SearchForFirstMatch(IEnumerable<string> contexts, string filter)
        {
            foreach (var context in contexts)
            {
                using (var baseObject = _directory.FastBindToObject(context))
                using (var searcher = baseObject.GetSearcher())
                {
                    searcher.Filter = filter;
                    using (var searchResults = searcher.FindAll())
                    {
                        foreach (ISearchResult searchResult in searchResults)
                        {
                            // Returning from inside the nested using blocks still disposes the
                            // results, the searcher and the bound object.
                            string objectDN = AdsPath.GetDN(searchResult.Path);
                            return objectDN;
                        }
                    }
                }
            }

            return null;
        }    
    }
}
