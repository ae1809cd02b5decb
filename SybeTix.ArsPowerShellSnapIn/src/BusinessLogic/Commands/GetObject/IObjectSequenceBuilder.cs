/*
 * Declares converting raw ISearchResult items into IObjectCache objects under an
 * IDirectorySearchConfig, with a flag asking for duplicate results to be removed.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

    public interface IObjectSequenceBuilder
    {
        IEnumerable<IObjectCache> CreateObjectSequence(IEnumerable<ISearchResult> searchResults, IDirectorySearchConfig config, bool removeDuplicates);
    }
}
