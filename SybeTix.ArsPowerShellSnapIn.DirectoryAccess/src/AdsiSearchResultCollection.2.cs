/*
 * Turns a SearchResultCollection into a lazily produced sequence of AdsiSearchResult, wrapping
 * each result only as enumeration reaches it.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;

    public class AdsiSearchResultCollection : IEnumerable<ISearchResult>
    {
        private readonly SearchResultCollection _results;

        public AdsiSearchResultCollection(SearchResultCollection results)
        {
            _results = results;
        }

        #region Implementation of IEnumerable<ISearchResult>

        /// <summary>
        /// The using inside the iterator disposes the collection when enumeration completes or the
        /// enumerator is disposed early, so the sequence can be walked only once.
        /// </summary>
        IEnumerator<ISearchResult> IEnumerable<ISearchResult>.GetEnumerator()
        {
            using (this._results)
            {
                foreach (SearchResult result in this._results)
                {
                    yield return new AdsiSearchResult(result);
                }
            }
        }
        #endregion

        #region Implementation of IEnumerable

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<ISearchResult>)this).GetEnumerator();
        }

        #endregion
    }
}
