/*
 * Adapts directory search results into object caches, converting each result through the cache
 * builder only as the sequence is enumerated. Dispose releases the underlying search result
 * collection, so whoever holds this sequence must dispose it.
 */
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class ObjectCacheCollection : IObjectSequence
    {
        private readonly ISearchResultCollection _searchResults;
        private readonly IObjectCacheBuilder _cacheBuilder;

        public ObjectCacheCollection(IObjectCacheBuilder cacheBuilder, ISearchResultCollection searchResults)
        {
            _searchResults = searchResults;
            _cacheBuilder = cacheBuilder;
        }

        public IEnumerator<IObjectCache> GetEnumerator()
        {
            foreach (ISearchResult item in _searchResults)
                yield return _cacheBuilder.FromSearchResult(item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _searchResults.Dispose();
        }
    }
}
