/*
 * LegacyDirectoryObject subclass with no members of its own, serving as the base of
 * LegacyPasswordSettingObject; the internal constructor forwards all four arguments unchanged.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class PsoAdsiConnection : LegacyDirectoryObject
    {
        internal PsoAdsiConnection( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }
    }
}
