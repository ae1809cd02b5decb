using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    /// <devdoc>
    /// Wrapper around LDAP SearchResultEntry compatible with ADSI search result APIs.
    /// </devdoc>
    class LdapSearchResult: ISearchResult
    {
        private readonly ILdapAttributeValueReader attributeReader;
        private readonly string path;
        private readonly SearchResultEntry entry;

        public LdapSearchResult(ILdapAttributeValueReader attributeReader, string path, SearchResultEntry entry)
        {
            this.attributeReader = attributeReader;
            this.entry = entry;
            this.path = path;
        }

        #region Enumerable
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Each value is folded by QConvert.ToObject from the array the reader returns.
            foreach(var objAttr in entry.Attributes.Values)
            {
                DirectoryAttribute attr = (DirectoryAttribute) objAttr;
                string attrName = attr.Name;
                object attrValue = QConvert.ToObject(attributeReader.GetValues(attr));

                KeyValuePair<string, object> pair = new KeyValuePair<string, object>
                    (attrName, attrValue);

                yield return pair;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <devdoc>
        /// Gets the full ADSI path of the object that was found.
        /// </devdoc>
        public string Path { get { return path; } }

        /// <devdoc>
        /// Returns the value of the single-val property as an object.
        /// </devdoc>
        public object GetAttributeValue(string attributeName)
        {
            // The indexer takes the name as given. A name that was not loaded is not checked for
            // here, so callers should use Contains first.
            var attributeValues =
                attributeReader.GetValues(entry.Attributes[attributeName]);
            return QConvert.ToObject(attributeValues);
        }

        /// <devdoc>
        /// Returns the value of property requested as a collection of
        /// System.String, System.Int32, System.Boolean, System.Int64,
        /// System.DateTime or System.Byte[].
        /// </devdoc>
        public IEnumerable GetAttributeValues(string attributeName)
        {
            // This returns the reader's object array directly, which can be null for a syntax that
            // has no converter.
            return attributeReader.GetValues(entry.Attributes[attributeName]);
        }

        /// <devdoc>
        /// Verifies that the attribute is a property of this object.
        /// </devdoc>
        public bool Contains(string attributeName)
        {
            return entry.Attributes.Contains(attributeName);
        }

        /// <devdoc>
        /// Returns all the properties of the AD object, strongly typed as either a System.String, 
        /// System.Int32, System.Boolean, System.Int64, System.DateTime or System.Byte[].
        /// </devdoc>
        public IEnumerable<IProperty> Properties
        {
            get { return new LdapPropertyCollection(attributeReader, entry.Attributes); }
        }

        /// <devdoc>
        /// Returns the names of all property loaded.
        /// </devdoc>
        public ICollection PropertyNames
        {
            // This holds only the attributes the server returned, which can be fewer than the ones
            // requested.
            get { return entry.Attributes.AttributeNames; }
        }
    }
}
