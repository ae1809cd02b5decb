/*
 * Holds the attribute values of one directory object, keyed by attribute name without regard to
 * case, so "cn" and "CN" reach the same entry. It can start empty or be filled from every property
 * of a search result, and it hands out its attributes through the indexer and through enumeration
 * in dictionary order.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class AttributeCache : IEnumerable<DirectoryAttribute>
    {
        readonly Dictionary<string, DirectoryAttribute> _attrCache = new Dictionary<string, DirectoryAttribute>(StringComparer.InvariantCultureIgnoreCase);

        public AttributeCache()
        {
        }

        public AttributeCache(ISearchResult searchResult)
        {
            // Dictionary.Add throws if two properties share a name under the case-insensitive
            // comparison.
            foreach (IProperty prop in searchResult.Properties)
                _attrCache.Add(prop.Name, new DirectoryAttribute(prop.Name, prop.Values));
        }

        public bool Contains(string attributeName)
        {
            return _attrCache.ContainsKey(attributeName);
        }

        public void Add(string attributeName, object attributeValue)
        {
            // Throws ArgumentException if the name is already present, so callers check Contains
            // first or use the indexer to replace an entry.
            _attrCache.Add(attributeName, new DirectoryAttribute(attributeName, QConvert.ToArray(attributeValue)));
        }

        public DirectoryAttribute this[string attributeName]
        {
            // Throws KeyNotFoundException for a name never added; an attribute stored with a null
            // value is still found.
            get { return _attrCache[attributeName]; }
            set { _attrCache[attributeName] = value; }
        }

        public bool AttributeEquals(string attributeName, object value)
        {
            // Delegates to the stored attribute's comparison, so the name must already be in the
            // cache.
            return _attrCache[attributeName].ValueEquals(value);
        }

        #region Implementation of IEnumerable

        public IEnumerator<DirectoryAttribute> GetEnumerator()
        {
            foreach (var attribute in _attrCache)
                yield return attribute.Value;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
