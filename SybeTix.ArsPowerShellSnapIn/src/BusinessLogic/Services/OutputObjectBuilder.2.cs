/*
 * Turns a DN, GUID or SID into an output object by loading the entry into an object cache and
 * handing that cache to the object factory; the root DSE is loaded by the name rootDSE and built
 * through the factory's dedicated root DSE method.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class OutputObjectBuilder : IOutputObjectBuilder
    {
        readonly IObjectCacheBuilder _cacheBuilder;
        readonly IObjectFactory _objectFactory;

        public OutputObjectBuilder(IObjectCacheBuilder cacheBuilder, IObjectFactory objectFactory)
        {
            _cacheBuilder = cacheBuilder;
            _objectFactory = objectFactory;
        }

        public IGenericDirectoryObject Build(string dn)
        {
            var cache = _cacheBuilder.FromDN(dn);
            // Create picks the concrete output type from the cache's object class.
            return _objectFactory.Create(cache);
        }

        public IGenericDirectoryObject Build(System.Guid guid)
        {
            var cache = _cacheBuilder.FromGuid(guid);
            return _objectFactory.Create(cache);
        }

        public IGenericDirectoryObject Build(SecurityIdentifier sid)
        {
            var cache = _cacheBuilder.FromSID(sid);
            return _objectFactory.Create(cache);
        }

        public RootDSEObject BuildRootDSE()
        {
            var cache = _cacheBuilder.FromDN("rootDSE");
            return _objectFactory.CreateRootDSE(cache);
        }
    }
}
