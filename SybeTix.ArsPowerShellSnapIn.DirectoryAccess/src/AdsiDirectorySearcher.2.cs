/*
 * Adapts a System.DirectoryServices DirectorySearcher to IDirectorySearcher. Property setters and
 * attribute-list methods pass straight through to the one wrapped searcher, and searches return
 * its results wrapped as AdsiSearchResult objects. The constructor fixes three settings before any
 * caller sees the searcher. Subclasses reach the raw searcher through RawSearcher to adjust it
 * just before a search, and Dispose releases it.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;

    internal class AdsiDirectorySearcher : IDirectorySearcher
    {
        private readonly DirectorySearcher searcher;

        /// <summary>
        /// A null entry is rejected here because the searcher is rooted at it;
        /// ArsAdsiDirectorySearcher relies on this check running before it reads the entry's Path.
        /// </summary>
        public AdsiDirectorySearcher(DirectoryEntry directoryEntry)
        {
            if (directoryEntry == null)
                throw new ArgumentNullException("directoryEntry");

            // Defaults are no client-side result cache, asynchronous searches and referrals chased
            // in all cases; the ReferralChasing property below can still override the last one.
            this.searcher = new DirectorySearcher(directoryEntry)
            {
                CacheResults = false,
                Asynchronous = true,
                ReferralChasing = ReferralChasingOption.All
            };
        }

        protected DirectorySearcher RawSearcher
        {
            get { return this.searcher; }
        }

        public void Dispose()
        {
            this.searcher.Dispose();
        }

        #region Implementation of IDirectorySearcher

        public string AttributeScopeQuery
        {
            get { return this.searcher.AttributeScopeQuery; }
            set { this.searcher.AttributeScopeQuery = value; }
        }

        public string Filter
        {
            get { return this.searcher.Filter; }
            set { this.searcher.Filter = value; }
        }

        public int PageSize
        {
            get { return this.searcher.PageSize; }
            set { this.searcher.PageSize = value; }
        }

        public void AddAttributeToLoad(string attribute)
        {
            this.searcher.PropertiesToLoad.Add(attribute);
        }

        public void AddAttributeRangeToLoad(string[] attributes)
        {
            this.searcher.PropertiesToLoad.AddRange(attributes);
        }

        public void ClearAttributes()
        {
            this.searcher.PropertiesToLoad.Clear();
        }

        /// <summary>
        /// A null array is ignored, and Remove leaves the load list unchanged for a name it does
        /// not hold, so unknown attributes never make this call fail.
        /// </summary>
        public void RemoveAttributeRangeToLoad(string[] attributes)
        {
            if(attributes == null)
                return;

            foreach (var attribute in attributes)
            {
                this.searcher.PropertiesToLoad.Remove(attribute);
            }
        }

        public ReferralChasingOption ReferralChasing
        {
            get { return this.searcher.ReferralChasing; }
            set { this.searcher.ReferralChasing = value; }
        }

        public SearchScope SearchScope
        {
            get { return this.searcher.SearchScope; }
            set { this.searcher.SearchScope = value; }
        }

        public SecurityMasks SecurityMasks
        {
            get { return this.searcher.SecurityMasks; }
            set { this.searcher.SecurityMasks = value; }
        }

        public int SizeLimit
        {
            get { return this.searcher.SizeLimit; }
            set { this.searcher.SizeLimit = value; }
        }

        public bool Tombstone
        {
            get { return this.searcher.Tombstone; }
            set { this.searcher.Tombstone = value; }
        }

        /// <summary>
        /// Runs a full FindAll and returns the first hit wrapped, or null when there is none; the
        /// using block disposes the result collection on both paths.
        /// </summary>
        public ISearchResult FindOne()
        {
            using (SearchResultCollection collection = this.searcher.FindAll())
            {
                foreach (SearchResult item in collection)
                {
                    return new AdsiSearchResult(item);
                }

                return null;
            }
        }

        /// <summary>
        /// Virtual so a subclass can prepare the searcher first; the returned wrapper takes over
        /// the SearchResultCollection and disposes it when its enumeration ends.
        /// </summary>
        public virtual ISearchResultCollection FindAll()
        {
            return new AdsiSearchResultCollection(searcher.FindAll());
        }

        #endregion Implementation of IDirectorySearcher
    }
}
