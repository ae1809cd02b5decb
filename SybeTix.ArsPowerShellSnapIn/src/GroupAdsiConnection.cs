/*
 * ArsPersonObject subclass with no members that LegacyGroupObject derives from; its internal
 * constructor passes all four arguments to the base unchanged.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class GroupAdsiConnection : ArsPersonObject
    {
        internal GroupAdsiConnection( IEnvironment env, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( env, connection, directoryObject, searchResult )
        {
        }
    }
}
