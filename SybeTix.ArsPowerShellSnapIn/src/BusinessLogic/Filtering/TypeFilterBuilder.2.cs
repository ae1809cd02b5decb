/*
 * Turns an object class name into an LDAP filter, using the schema to test objectCategory where
 * the class's default category allows it. Tombstones are filtered by objectClass alone.
 */
#region Import

using System;

#endregion

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    #region Class TypeFilterBuilder

    public class TypeFilterBuilder : ITypeFilterBuilder
    {
        #region Data fields and properties

        private readonly ISchema _schema;

        #endregion

        #region Constructor

        public TypeFilterBuilder(ISchema schema)
        {
            _schema = schema;
        }

        #endregion

        #region Implementation of ITypeFilterBuilder

        public LdapFilter GetRegularFilter(string objectClass)
        {
            // A null or empty class name, or one unknown to the schema, adds no restriction:
            // LdapFilter.Empty is returned.
            if(String.IsNullOrEmpty(objectClass))
            {
                return LdapFilter.Empty;
            }

            IClassInfo objectClassInfo = _schema.GetClass(objectClass);
            if(objectClassInfo == null)
            {
                return LdapFilter.Empty;
            }

            string defaultCategory = objectClassInfo.DefaultCategory;
            
            // the object class has no default category, return the simple filter based on object class
            if (defaultCategory == null)
            {
                return LdapFilter.AttributeEqual("objectClass", objectClass);
            }

            // The default category is stored as a DN, so it is resolved back to a class to get its
            // LDAP display name.
            IClassInfo defaultCategoryInfo = _schema.GetClassByDN(defaultCategory);
            
            // the object class is itself the default category, it is enough to check on object category
            if (String.Equals(defaultCategoryInfo.LdapDisplayName, objectClass, StringComparison.InvariantCultureIgnoreCase))
            {
                // Example: if class group has itself as default category, the result is
                // (objectCategory=group).
                return LdapFilter.AttributeEqual("objectCategory", defaultCategoryInfo.LdapDisplayName);
            }
            
            // Otherwise both tests are kept, because objectCategory alone would also match other
            // classes in that category: e.g. a class user with default category person gives
            // (&(objectClass=user)(objectCategory=person)).
            return LdapFilter.And(
                LdapFilter.AttributeEqual("objectClass", objectClass),
                LdapFilter.AttributeEqual("objectCategory", defaultCategoryInfo.LdapDisplayName));
        }

        /// <summary>
        /// Uses objectClass only and skips the schema lookup; an empty class name gives
        /// LdapFilter.Empty.
        /// </summary>
        public LdapFilter GetTombstoneFilter(string objectClass)
        {
            if(!String.IsNullOrEmpty(objectClass))
            {
                return LdapFilter.AttributeEqual("objectClass", objectClass);
            }

            return LdapFilter.Empty;
        }

        #endregion
    }

    #endregion
}
