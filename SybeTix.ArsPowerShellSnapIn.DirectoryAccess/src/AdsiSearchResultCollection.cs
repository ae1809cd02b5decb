/*
 * Wraps a SearchResultCollection as ISearchResultCollection, yielding each SearchResult as a new
 * AdsiSearchResult on demand. Dispose releases the underlying collection, and enumeration reads
 * that collection, so enumerate before disposing.
 */
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiSearchResultCollection : ISearchResultCollection
	{
		private readonly SearchResultCollection _results;

		public AdsiSearchResultCollection(SearchResultCollection results)
		{
			_results = results;
		}

		public IEnumerator GetEnumerator()
		{
			return ((IEnumerable<ISearchResult>)this).GetEnumerator();
		}

		public void Dispose()
		{
			_results.Dispose();
		}

		IEnumerator<ISearchResult> IEnumerable<ISearchResult>.GetEnumerator()
		{
			// One wrapper is created per underlying result on each enumeration.
			foreach (SearchResult r in _results)
			{
				yield return new AdsiSearchResult(r);
			}
		}
	}
}
