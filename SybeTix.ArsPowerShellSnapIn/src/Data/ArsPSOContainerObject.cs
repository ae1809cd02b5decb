/*
 * Directory object subclass whose public constructor forwards its four arguments to
 * LegacyDirectoryObject, adding no members.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPSOContainerObject : LegacyDirectoryObject
    {
        public ArsPSOContainerObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }
    }
}
