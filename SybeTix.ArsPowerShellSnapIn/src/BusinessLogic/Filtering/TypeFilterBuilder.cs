/*
 * Builds the LDAP filter that selects objects of one schema class. Ordinary searches use the
 * class's default object category, and deleted-object searches use plain objectClass.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class TypeFilterBuilder : ITypeFilterBuilder
    {
        private readonly ISchema _schema;

        public TypeFilterBuilder(ISchema schema)
        {
            _schema = schema;
        }

        public LdapFilter GetRegularFilter(string objectClass)
        {
            // A missing name, or a null class from the schema, yields Empty, which the And and Or
            // combiners drop.
            if (string.IsNullOrEmpty(objectClass)) return LdapFilter.Empty;

            var type = _schema.GetClass(objectClass);
            if (type == null) return LdapFilter.Empty;

            var defaultCategory = type.DefaultCategory;
            if (defaultCategory == null) return LdapFilter.AttributeEqual("objectClass", objectClass);

            var categoryClass = _schema.GetClassByDN(defaultCategory);
            // If the category class has the same name as the class itself (ignoring case),
            // objectCategory alone is enough. Otherwise both tests are ANDed: a class X whose
            // default category is class Y gives objectClass=X and objectCategory=Y.
            if (string.Equals(
                categoryClass.LdapDisplayName, objectClass, StringComparison.InvariantCultureIgnoreCase))
            {
                return LdapFilter.AttributeEqual("objectCategory", categoryClass.LdapDisplayName);
            }

            return LdapFilter.And(new[] { LdapFilter.AttributeEqual("objectClass", objectClass),
                                  LdapFilter.AttributeEqual("objectCategory", categoryClass.LdapDisplayName) });
        }

        public LdapFilter GetTombstoneFilter(string objectClass)
        {
            if (!string.IsNullOrEmpty(objectClass)) return LdapFilter.AttributeEqual("objectClass", objectClass);
            return LdapFilter.Empty;
        }
    }
}
