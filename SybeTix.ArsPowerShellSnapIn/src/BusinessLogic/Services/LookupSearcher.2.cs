/*
 * Resolves an identity or filter to a distinguished name by searching a sequence of directory
 * contexts in turn. For each context it binds, runs an LDAP search that loads only objectClass,
 * and converts the path of a result to a DN. SearchForSingleObject requires a unique match across
 * all contexts, while SearchForFirstMatch stops at the first hit.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class LookupSearcher : ILookupSearcher
    {
        private readonly IDirectory _directory;

        public LookupSearcher(IDirectory directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// The paths list is shared across all contexts, so two matches in different contexts are
        /// as ambiguous as two in one. With no match the result is null; with one match it is that
        /// object's DN.
        /// </summary>
        public string SearchForSingleObject(string identity, IEnumerable<string> contexts, string ldapFilter, Func<ISearchResult, bool> clientFilter)
        {
            List<string> paths = new List<string>();
            
            foreach (string context in contexts)
            {
                using (IDirectoryObject binding = _directory.FastBindToObject(context))
                {
                    using (IDirectorySearcher searcher = binding.GetSearcher())
                    {
                        searcher.Filter = ldapFilter;
                        // No size limit is set because the client filter may reject results; the
                        // loop stops reading as soon as a second match is found.
                        searcher.SizeLimit = 0;
                        // Results are read two per page, which is enough to detect a second match.
                        searcher.PageSize = 2;
                        searcher.AddAttributeToLoad("objectClass");

                        foreach (ISearchResult adResult in searcher.FindAll())
                        {
                            if (clientFilter(adResult))
                            {
                                 paths.Add(adResult.Path);
                            }

                            // Checked after every result, so the method throws as soon as a second
                            // accepted path arrives, without reading further results or contexts.
                            if (paths.Count > 1)
                            {
                                throw new IdentityException(ErrorMessage.AmbiguousIdentity(identity));
                            }
                        }
                    }

                }
            }

            if (paths.Count == 0)
            {
                return null;
            }

            // The search result path is parsed as an ADsPath so that only its DN part is returned.
            var path = new AdsPath(paths[0]);
            return path.DN.ToString();  
        }

        public string SearchForFirstMatch(IEnumerable<string> contexts, string filter)
        {
            foreach (string context in contexts)
            {
                using (IDirectoryObject binding = _directory.FastBindToObject(context))
                {
                    using (IDirectorySearcher searcher = binding.GetSearcher())
                    {
                        searcher.Filter = filter;
                        searcher.SizeLimit = 1;
                        searcher.PageSize = 1;
                        searcher.AddAttributeToLoad("objectClass");

                        foreach (ISearchResult adResult in searcher.FindAll())
                        {
                             // Returns from inside both loops, so once any context yields a result
                             // the later contexts are not searched. If no context matches, the
                             // method returns null.
                             return AdsPath.GetDN(adResult.Path);
                        }
                    }
                }
            }
            return null;
        }
    }
}
