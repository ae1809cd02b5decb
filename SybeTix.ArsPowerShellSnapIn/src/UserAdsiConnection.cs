/*
 * ArsPersonObject subclass adding no members; its internal constructor, in the Constructors
 * region, forwards environment, connection, directory object and search result to the base
 * unchanged.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class UserAdsiConnection : ArsPersonObject
    {
        #region Constructors

        internal UserAdsiConnection( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        #endregion
    }
}
