using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    /// <summary>
    /// The results of IDirectorySearcher.FindAll. Disposing it releases what the search holds.
    /// </summary>
    public interface ISearchResultCollection : IEnumerable<ISearchResult>, IDisposable
    {
    }
}
