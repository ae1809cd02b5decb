/*
 * Wraps the attributes of one LDAP search entry as a lazy sequence of AdsiProperty objects. Each
 * attribute's values are converted through the shared attribute reader only when enumeration
 * reaches it.
 */
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    internal class LdapPropertyCollection: IEnumerable<IProperty>
    {
        private readonly ILdapAttributeValueReader attributeReader;
        private readonly SearchResultAttributeCollection properties;

        public LdapPropertyCollection(ILdapAttributeValueReader attributeReader, SearchResultAttributeCollection properties)
        {
            this.properties = properties;
            this.attributeReader = attributeReader;
        }
        #region IEnumerable Members

        public IEnumerator<IProperty> GetEnumerator()
        {
            foreach(var value in properties.Values)
            {
                DirectoryAttribute attr = (DirectoryAttribute)value;
                string propertyName = attr.Name;
                // Repeats the schema lookup and conversion on every enumeration. The values are
                // null when the attribute's syntax has no converter.
                object[] values = attributeReader.GetValues(attr);

                yield return new AdsiProperty(propertyName, values);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
