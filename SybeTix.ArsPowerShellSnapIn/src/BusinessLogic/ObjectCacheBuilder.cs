/*
 * Creates object caches over the directory from a DN, a GUID, a SID or a search result. For a GUID
 * or SID, it first asks the lookup for a DN. When the lookup returns one, the cache is built from
 * that DN; only a null lookup result makes it build the cache from the GUID or SID itself.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using System;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class ObjectCacheBuilder : IObjectCacheBuilder
    {
        private readonly IDirectory _directory;
        private readonly ILookup _lookup;

        public ObjectCacheBuilder(IDirectory directory, ILookup lookup)
        {
            _directory = directory;
            _lookup = lookup;
        }

        public IObjectCache Build(string dn)
        {
            return new ObjectCache(_directory, dn);
        }

        public IObjectCache Build(Guid objectGuid)
        {
            // Guid.ToString gives the hyphenated 32-hex-digit form that the lookup receives.
            var ambiguousDn = _lookup.LookupGuid(objectGuid.ToString());
            if(ambiguousDn != null)
                return new ObjectCache(_directory, ambiguousDn);

            return new ObjectCache(_directory, objectGuid);
        }

        public IObjectCache Build(SecurityIdentifier sid)
        {
            var ambiguousDn = _lookup.LookupSid(sid.ToString());
            if (ambiguousDn != null)
                return new ObjectCache(_directory, ambiguousDn);

            return new ObjectCache(_directory, sid);
        }

        public IObjectCache Build(ISearchResult searchResult)
        {
            return new ObjectCache(_directory, searchResult);
        }
    }
}
