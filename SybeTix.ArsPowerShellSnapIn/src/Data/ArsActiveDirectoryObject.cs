using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Adds no members of its own. Every property and lookup comes from LegacyDirectoryObject, and
    /// the four constructor arguments are passed through unchanged.
    /// </summary>
    public class ArsActiveDirectoryObject : LegacyDirectoryObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArsActiveDirectoryObject" /> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="directoryObject">The directory object.</param>
        /// <param name="searchResult">The search result.</param>
        public ArsActiveDirectoryObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }
    }
}
