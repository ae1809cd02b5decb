/*
 * Adapts DirectorySearcher to IDirectorySearcher, passing most settings straight through to it.
 * The searcher is rooted at the given entry and starts with result caching off, asynchronous
 * searching on and referral chasing set to All. Callers set the filter, attributes and scope
 * before calling FindOne or FindAll.
 */
using System;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	internal class AdsiDirectorySearcher : IDirectorySearcher
	{
		private readonly DirectorySearcher _searcher;

		public AdsiDirectorySearcher(DirectoryEntry directoryEntry)
		{
			if (directoryEntry == null)
			{
				throw new ArgumentNullException("directoryEntry");
			}

			_searcher = new DirectorySearcher(directoryEntry)
			            	{CacheResults = false, Asynchronous = true, ReferralChasing = ReferralChasingOption.All};
		}

		public void Dispose()
		{
			_searcher.Dispose();
		}

		public string AttributeScopeQuery
		{
			get { return _searcher.AttributeScopeQuery; }
			set { _searcher.AttributeScopeQuery = value; }
		}

		public string Filter
		{
			get { return _searcher.Filter; }
			set { _searcher.Filter = value; }
		}

		public int PageSize
		{
			get { return _searcher.PageSize; }
			set { _searcher.PageSize = value; }
		}

		public void AddAttributeToLoad(string attribute)
		{
			_searcher.PropertiesToLoad.Add(attribute);
		}

		public void AddAttributeRangeToLoad(string[] attributes)
		{
			_searcher.PropertiesToLoad.AddRange(attributes);
		}

		public void ClearAttributes()
		{
			_searcher.PropertiesToLoad.Clear();
		}

		/// <summary>
		/// A null array is ignored, and Remove skips names that are not in the load list.
		/// </summary>
		public void RemoveAttributeRangeToLoad(string[] attributes)
		{
			if (attributes == null)
				return;
			foreach (string attribute in attributes)
			{
				_searcher.PropertiesToLoad.Remove(attribute);
			}
		}

		public ReferralChasingOption ReferralChasing
		{
			get { return _searcher.ReferralChasing; }
			set { _searcher.ReferralChasing = value; }
		}

		public SearchScope SearchScope
		{
			get { return _searcher.SearchScope; }
			set { _searcher.SearchScope = value; }
		}

		public SecurityMasks SecurityMasks
		{
			get { return _searcher.SecurityMasks; }
			set { _searcher.SecurityMasks = value; }
		}

		public int SizeLimit
		{
			get { return _searcher.SizeLimit; }
			set { _searcher.SizeLimit = value; }
		}

		public bool Tombstone
		{
			get { return _searcher.Tombstone; }
			set { _searcher.Tombstone = value; }
		}

		/// <summary>
		/// Runs a full FindAll and wraps the first result, returning null when there are none. The
		/// using block disposes the result collection on both paths.
		/// </summary>
		public ISearchResult FindOne()
		{
			using (SearchResultCollection searchResult = _searcher.FindAll())
			{
				foreach (SearchResult entry in searchResult)
				{
					return new AdsiSearchResult(entry);
				}
			}

			return null;
		}

		/// <summary>
		/// The raw collection is not disposed here; it is handed to the wrapper.
		/// </summary>
		public ISearchResultCollection FindAll()
		{
			return new AdsiSearchResultCollection(_searcher.FindAll());
		}
	}
}
