/*
 * Builds the output objects handed back to callers in two steps. The cache builder loads an object
 * cache from a distinguished name, a GUID or a SID, and the object factory wraps that cache in a
 * GenericDirectoryObject or one of its subclasses. This class keeps no state of its own between
 * calls.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Dal.Interfaces;
using SybeTix.ArsPowerShellSnapIn.UI;
using System;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class OutputObjectBuilder : IOutputObjectBuilder
    {
        private readonly IObjectCacheBuilder _cacheBuilder;
        private readonly IObjectFactory _objectFactory;

        public OutputObjectBuilder(IObjectCacheBuilder cacheBuilder, IObjectFactory objectFactory)
        {
            _cacheBuilder = cacheBuilder;
            _objectFactory = objectFactory;
        }

        public GenericDirectoryObject Build(string dn)
        {
            var objectCache = _cacheBuilder.Build(dn);
            return _objectFactory.Create(objectCache);
        }

        public GenericDirectoryObject Build(Guid guid)
        {
            var objectCache = _cacheBuilder.Build(guid);
            return _objectFactory.Create(objectCache);
        }

        public GenericDirectoryObject Build(SecurityIdentifier sid)
        {
            var objectCache = _cacheBuilder.Build(sid);
            return _objectFactory.Create(objectCache);
        }

        public RootDSEObject BuildRootDSE()
        {
            // The literal "rootDSE" goes through the same string overload that takes a DN, and
            // CreateRootDSE returns the RootDSEObject type instead of the general one.
            var objectCache = _cacheBuilder.Build("rootDSE");
            return _objectFactory.CreateRootDSE(objectCache);
        }
    }
}
