/*
 * Searcher whose FindAll first points the search root at the saved path, adding
 * //ShowRecycledObjects=1 when Tombstone is set.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System.Collections.Generic;
    using System.DirectoryServices;

    internal class ArsAdsiDirectorySearcher : AdsiDirectorySearcher
    {
        private readonly string searchRoot;

        public ArsAdsiDirectorySearcher(DirectoryEntry directoryEntry)
            : base(directoryEntry)
        {
            this.searchRoot = directoryEntry.Path;
        }

        #region Overrides of AdsiDirectorySearcher

        /// <summary>
        /// Rebuilding from the path saved in the constructor keeps repeated calls from stacking the
        /// suffix: path P becomes P//ShowRecycledObjects=1 only while Tombstone is true, and P
        /// again otherwise.
        /// </summary>
        public override ISearchResultCollection FindAll()
        {
            if(this.Tombstone)
                this.RawSearcher.SearchRoot.Path = this.searchRoot + "//ShowRecycledObjects=1";
            else
                this.RawSearcher.SearchRoot.Path = this.searchRoot;
            
            return base.FindAll();
        }

        #endregion
    }
}
