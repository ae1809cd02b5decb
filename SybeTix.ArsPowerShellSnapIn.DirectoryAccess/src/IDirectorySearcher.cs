/*
 * Configures and runs a directory search, covering the filter, scope, attributes to load, paging
 * and limits. It returns either one result or a collection, and it is disposable.
 */
using System;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectorySearcher: IDisposable
    {
        string AttributeScopeQuery { get; set; }
        string Filter { get; set; }
        /// <summary>
        /// In System.DirectoryServices a PageSize of 0 turns paging off, and the server then caps
        /// the results at its own page limit.
        /// </summary>
        int PageSize { get; set; }

        void AddAttributeToLoad(string attribute);
        void AddAttributeRangeToLoad(string[] attributes);
        void ClearAttributes();
        void RemoveAttributeRangeToLoad(string[] attributes);
        ReferralChasingOption ReferralChasing { get; set; }
        SearchScope SearchScope { get; set; }
        SecurityMasks SecurityMasks { get; set; }
        Int32 SizeLimit { get; set; }
        Boolean Tombstone { get; set; }

        ISearchResult FindOne();
        ISearchResultCollection FindAll();
    }
}
