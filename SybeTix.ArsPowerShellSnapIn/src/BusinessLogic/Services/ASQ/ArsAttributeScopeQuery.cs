/*
 * Runs an attribute scope query as a single search. SearchDirect issues a base-scope search on the
 * object with the attribute name set as the ASQ attribute and streams the results. SearchAll
 * throws NotSupportedException.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ
{
    using System;
    using System.Collections.Generic;
    using Search;

    public class ArsAttributeScopeQuery : IAttributeScopeQuery
    {
        public IEnumerable<IObjectCache> SearchDirect(IObjectSearcher searcher, string objectDN, string attributeName, int pageSize)
        {
            // pageSize is passed on to this search, whereas the per-member base searches in
            // AdAttributeScopeQuery use zero.
            var searchOptions = new SearchOptions(
                objectDN, 
                System.DirectoryServices.SearchScope.Base,
                0,
                pageSize,
                attributeName);

            using (var objects = searcher.Search(searchOptions, LdapFilter.Empty))
            {
                foreach (IObjectCache objectCache in objects)
                {
                    yield return objectCache;
                }
            }
        }

        public IEnumerable<IObjectCache> SearchAll(IObjectSearcher searcher, string objectDN, string attributeName, int pageSize)
        {
            throw new NotSupportedException();
        }
    }
}
