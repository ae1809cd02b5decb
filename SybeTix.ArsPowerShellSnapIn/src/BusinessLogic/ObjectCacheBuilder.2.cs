using System;
using System.Collections.Generic; 
using System.DirectoryServices; 
using System.Security.Principal; 

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic 
{ 
    /// <summary> 
    /// Provides methods for building ObjectCache instances. 
    /// </summary> 
    public class ObjectCacheBuilder : IObjectCacheBuilder 
    { 
        private readonly IDirectory directory; 
        private readonly IDirectoryExtensions directoryEx; 
        private readonly ILookup lookup; 
        private readonly IObjectCacheFactory objectCacheFactory;
        private readonly IAttributeCacheFactory attributeCacheFactory;

        public ObjectCacheBuilder(IDirectory directory, IDirectoryExtensions directoryEx, ILookup lookup, IObjectCacheFactory objectCacheFactory, IAttributeCacheFactory attributeCacheFactory)
        {
            this.directory = directory;
            this.directoryEx = directoryEx;
            this.lookup = lookup;
            this.objectCacheFactory = objectCacheFactory;
            this.attributeCacheFactory = attributeCacheFactory;
        }

        /// <summary> 
        /// Creates an ObjectCache instance from the specified object DN. 
        /// </summary> 
        public IObjectCache FromDN(string dn) 
        { 
            return objectCacheFactory.Create(dn);
        } 

        /// <summary> 
        /// Creates an ObjectCache instance from the specified object DN and attributes. 
        /// </summary> 
        public IObjectCache FromDN(string dn, IDictionary<string, object> attributes) 
        { 
            // Attributes supplied by the caller seed the cache, and the object is marked as
            // existing with no class type supplied.
            return new ObjectCache(directory, directoryEx, 
                new AdsPath(directory.GetAdsPath(dn)), 
                attributeCacheFactory.CreateFromMap(attributes), false, null); 
        }

        /// <summary> 
        /// Creates an ObjectCache instance from the specified object GUID. 
        /// </summary> 
        public IObjectCache FromGuid(Guid objectGuid) 
        {
            // The catalog lookup is tried first; the bracketed GUID form below is used only when
            // it returns null.
            string containerPath = lookup.LookupGuid(objectGuid.ToString());
            if (containerPath == null)
            {
                // If the GUID cannot be resolved in GC, build the object
                // name as "<GUID=GuidStr>". ADsPath value built this way
                // is usable for binding to the object.
                string guidStr = QConvert.ToHexString(objectGuid.ToByteArray()); 
                // The GUID bytes are hex-encoded in Guid.ToByteArray order, which differs from the
                // byte order of the dashed ToString form for the first three fields.
                containerPath = "<GUID=" + guidStr + ">";
            }
            return objectCacheFactory.Create(containerPath);
        } 

        /// <summary> 
        /// Creates an ObjectCache instance from the specified object SID. 
        /// </summary> 
        public IObjectCache FromSID(SecurityIdentifier sid) 
        { 
            // The catalog lookup is tried first; the bracketed SID form below is used only when it
            // returns null.
            string containerPath = lookup.LookupSid(sid.ToString());
            if (containerPath == null)
            {
                // If the SID cannot be resolved in GC, build the object
                // name as "<SID=SidStruct>". ADsPath value built this way
                // is usable for binding to the object.
                byte[] sidBytes = new byte[sid.BinaryLength];
                // BinaryLength sizes the buffer to exactly the SID's binary form, so writing it at
                // offset 0 fills the buffer completely.
                sid.GetBinaryForm(sidBytes, 0);
                string sidStr = QConvert.ToHexString(sidBytes);
                containerPath = "<SID=" + sidStr + ">";
            }
            return objectCacheFactory.Create(containerPath);
        } 

        /// <summary> 
        /// Creates an ObjectCache instance from the specified search result. 
        /// </summary> 
        /// <remarks> 
        /// If invoked for a search result that has no cached attributes, 
        /// this method effectively reduces to FromDN. 
        /// </remarks> 
        public IObjectCache FromSearchResult(ISearchResult searchResult) 
        { 
            // The path is taken directly from the search result without being passed through
            // directory.GetAdsPath.
            return new ObjectCache(directory, directoryEx, 
                new AdsPath(searchResult.Path), 
                attributeCacheFactory.CreateFromSearchResult(searchResult), false, null); 
        } 

        /// <summary> 
        /// Creates a new container with the specified ADsPath. 
        /// </summary> 
        public IObjectCache CreateNew(string dn, string type) 
        { 
            // The new flag is set, and objectClass is pre-seeded with the type so the cache knows
            // the class before the object exists in the directory.
            return new ObjectCache(directory, directoryEx, 
                new AdsPath(directory.GetAdsPath(dn)), 
                attributeCacheFactory.CreateFromMap(new Dictionary<string, object> { { "objectClass", type } }), 
                true, type); 
        } 
    } 
} 
