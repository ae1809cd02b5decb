using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Produces <see cref="IObjectCache"/> instances.
    /// </summary>
    public class ObjectCacheFactory : IObjectCacheFactory
    {
        public ObjectCacheFactory(IDirectory directory, IDirectoryExtensions directoryEx,
            IAttributeCacheFactory attributeCacheFactory)
        {
            this.directory = directory;
            this.directoryEx = directoryEx;
            this.attributeCacheFactory = attributeCacheFactory;
        }

        /// <summary>
        /// Creates a new <see cref="IObjectCache"/> instance.
        /// </summary>
        /// <param name="dn">The distinguished name of the directory object
        /// to be cached.</param>
        /// <returns>The <see cref="IObjectCache"/> implementation.</returns>
        public IObjectCache Create(string dn)
        {
            // The distinguished name is turned into a full ADsPath for this directory, so the
            // cache binds through the same server as the rest of the session.
            AdsPath path = new AdsPath(directory.GetAdsPath(dn));
            // Each object cache starts from an empty attribute cache, so attributes are read from
            // the directory on first access rather than copied from another object.
            return new ObjectCache(directory, directoryEx, path,
                attributeCacheFactory.CreateEmpty(), false, null);
        }

        private readonly IDirectory directory;
        private readonly IDirectoryExtensions directoryEx;
        private readonly IAttributeCacheFactory attributeCacheFactory;
    }
}
