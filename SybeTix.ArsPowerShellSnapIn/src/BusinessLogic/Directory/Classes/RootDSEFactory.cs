using System.Linq;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Produces <see cref="IRootDSE"/> instances
    /// specific for the directory.
    /// </summary>
    public class RootDSEFactory : IRootDSEFactory
    {
        /// <summary>
        /// Creates the factory.
        /// </summary>
        /// <param name="directory">The <see cref="IDirectory"/>.</param>
        public RootDSEFactory(IDirectory directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// Creates a new <see cref="IRootDSE"/> instance.
        /// </summary>
        /// <param name="cache">The <see cref="IObjectCache"/> storing data obtained from the directory.</param>
        /// <returns>The <see cref="IRootDSE"/>.</returns>
        public IRootDSE Create(IObjectCache cache)
        {
            // The server type is read on every call rather than in the constructor, so a factory
            // created before the connection is known still picks the variant that matches the
            // server at the time of the call.
            if (_directory.ServerType == ServerType.ArsServer)
            {
                // The managed-server variant reads some attributes under different names and as
                // already typed values, so using the plain class here would make CurrentTime,
                // HighestCommitedUSN and DnsHostName fail or return null.
                return new ArsRootDSEClass(cache);
            }
            return new RootDSEClass(cache);
        }

        private readonly IDirectory _directory;
    }
}
