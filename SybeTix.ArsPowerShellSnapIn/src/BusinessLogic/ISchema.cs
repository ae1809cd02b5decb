/*
 * Schema queries: fetch class or attribute descriptions by LDAP display name, fetch a class by its
 * DN, and test names for validity.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface ISchema
    {
        IClassInfo GetClass(string ldapDisplayName);
        IAttributeInfo GetAttribute(string ldapDisplayName);
        IClassInfo GetClassByDN(string classDN);
        bool IsValidClassName (string className);        
        bool IsValidAttributeName(string attributeName);        
    }
}
