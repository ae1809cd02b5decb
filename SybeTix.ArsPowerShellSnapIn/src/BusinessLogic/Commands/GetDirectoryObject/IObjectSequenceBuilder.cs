/*
 * Turns raw search results plus the search config into an object sequence.
 */
using SybeTix.ArsPowerShellSnapIn;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IObjectSequenceBuilder
    {
        IObjectSequence CreateObjectSequence(ISearchResultCollection searchResults, IDirectorySearchConfig config);
    }
}
