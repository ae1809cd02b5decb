/*
 * Wraps one SearchResult and exposes its attributes in three shapes: single values reduced through
 * the ToObject helper, raw value collections, and name/value pairs when the object itself is
 * enumerated. Every member reads the wrapped result's Properties on demand, so nothing is cached
 * here.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using Utility;

    public class AdsiSearchResult : ISearchResult
    {
        private readonly SearchResult _searchResult;

        public AdsiSearchResult(SearchResult result)
        {
            if (result == null)
                throw new ArgumentNullException("result");

            this._searchResult = result;
        }

        public string Path
        {
            get { return this._searchResult.Path; }
        }

        /// <summary>
        /// For a name the result lacks, the Properties indexer yields an empty value collection, so
        /// ToObject receives an empty collection rather than null.
        /// </summary>
        public object GetAttributeValue(string attributeName)
        {
            ResultPropertyValueCollection values = this._searchResult.Properties[attributeName];

            return values.ToObject();
        }

        /// <summary>
        /// Returns the wrapped value collection itself; a missing attribute gives an empty
        /// collection instead of null.
        /// </summary>
        public IEnumerable GetAttributeValues(string attributeName)
        {
            return this._searchResult.Properties[attributeName];
        }

        public bool Contains(string attributeName)
        {
            return this._searchResult.Properties.Contains(attributeName);
        }

        public IEnumerable<IProperty> Properties
        {
            get { return new AdsiPropertyCollection(this._searchResult.Properties); }
        }

        public ICollection PropertyNames
        {
            get { return this._searchResult.Properties.PropertyNames; }
        }

        #region Implementation of IEnumerable<KeyValuePair<string,object>>

        /// <summary>
        /// Each property's value collection is reduced with the same ToObject helper as
        /// GetAttributeValue, so each pair carries what that method returns for the name.
        /// </summary>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            foreach (DictionaryEntry property in this._searchResult.Properties)
            {
                string name = (string)property.Key;
                object value = ((ICollection)property.Value).ToObject();

                yield return new KeyValuePair<string, object>(name, value);
            }
        }

        #endregion

        #region Implementation of IEnumerable

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<string, object>>)this).GetEnumerator();
        }

        #endregion
    }
}
