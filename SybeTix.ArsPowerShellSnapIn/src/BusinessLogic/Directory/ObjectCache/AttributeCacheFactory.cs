/*
 * Builds attribute caches keyed by attribute name, with names compared case-insensitively under
 * the invariant culture. A cache is created either empty, from a search result's properties or
 * from a map of names to values. The attribute factory wraps each entry.
 */
using System;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache
{
    internal class AttributeCacheFactory : IAttributeCacheFactory
    {
        private readonly IAttributeFactory attributeFactory;

        public AttributeCacheFactory(IAttributeFactory attributeFactory)
        {
            this.attributeFactory = attributeFactory;
        }
        
        public IAttributeCache CreateEmpty()
        {
            // Because keys ignore case, a lookup of "cn" finds an attribute stored as "CN".
            var attributeDict = new Dictionary<string, IDirectoryAttribute>(StringComparer.InvariantCultureIgnoreCase);
            return new AttributeCache(attributeDict);
        }

        public IAttributeCache CreateFromSearchResult(ISearchResult searchResult)
        {
            var attributeDict = new Dictionary<string, IDirectoryAttribute>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var property in searchResult.Properties)
            {
                // Search-result properties become multi-value attributes. Add throws if two
                // property names differ only in case.
                attributeDict.Add(property.Name, attributeFactory.CreateMultiValue(property.Name, property.Values));
            }
            return new AttributeCache(attributeDict);
        }

        public IAttributeCache CreateFromMap(IDictionary<string, object> attributes)
        {
            var attributeDict = new Dictionary<string, IDirectoryAttribute>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var key in attributes.Keys)
            {
                // Map entries become single-value attributes. A map whose keys differ only in case
                // makes Add throw here.
                attributeDict.Add(key, attributeFactory.CreateSingleValue(key, attributes[key]));
            }
            return new AttributeCache(attributeDict);
        }
    }
}
