/*
 * Subclasses LegacyDirectoryObject without adding members; the internal constructor hands the
 * environment, connection, directory object and search result unchanged to the base.
 */
using System.DirectoryServices.Protocols;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class ComputerAdsiConnection : LegacyDirectoryObject
    {
        internal ComputerAdsiConnection( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }
    }
}
