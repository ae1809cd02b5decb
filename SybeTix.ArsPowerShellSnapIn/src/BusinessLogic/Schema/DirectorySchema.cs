/*
 * Answers schema questions against a directory: it turns class and attribute names into info
 * objects and checks whether names exist. Existence is tested by opening the schema object and
 * disposing it at once. The directory signals an unknown name with InvalidPathnameException, which
 * the lookups turn into ClassNotFoundException or AttributeNotFoundException and the IsValid
 * checks turn into false. Other exceptions pass through unchanged. The directory itself is handed
 * to the info objects as their schema cache.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class DirectorySchema : ISchema
    {
        private readonly IDirectory _directory;
        private readonly IDirectoryInfo _directoryInfo;
        private readonly IAttributeTypeChecker _typeChecker;

        public DirectorySchema(IDirectory directory, IDirectoryInfo directoryInfo, IAttributeTypeChecker typeChecker)
        {
            _directory = directory;
            _directoryInfo = directoryInfo;
            _typeChecker = typeChecker;
        }

        public IClassInfo GetClass(string ldapDisplayName)
        {
            try
            {
                using (var schema = _directory.GetClassSchema(ldapDisplayName))
                {
                    // The class's DN is rebuilt from its CN under the schema naming context, so
                    // its attributes, such as the default category, can be read through an object
                    // cache.
                    var dn = "CN=" + schema.CN + "," + _directoryInfo.SchemaNamingContext;
                    var cache = new ObjectCache(_directory, dn);
                    return new ClassInfo(_directory, cache, ldapDisplayName);
                }
            }
            catch (InvalidPathnameException e)
            {
                throw new ClassNotFoundException(ErrorMessage.CanNotFindClassWithName(ldapDisplayName), e);
            }
        }

        public IAttributeInfo GetAttribute(string ldapDisplayName)
        {
            try
            {
                // The empty using block only proves that the attribute exists and then releases
                // the schema object.
                using (_directory.GetAttributeSchema(ldapDisplayName))
                {
                }
                return new AttributeInfo(_directory, _typeChecker, ldapDisplayName);
            }
            catch (InvalidPathnameException e)
            {
                throw new AttributeNotFoundException(ErrorMessage.CanNotFindAttributeWithName(ldapDisplayName), e);
            }
        }

        public IClassInfo GetClassByDN(string classDN)
        {
            using (var directoryObject = _directory.FastBindToObject(classDN))
            {
                // The display name is loaded explicitly before it is read from the bound object.
                // Unlike GetClass, this method does not translate a lookup failure.
                directoryObject.GetInfo("lDAPDisplayName");
                var ldapDisplayName = (string)directoryObject.GetAttributeValue("lDAPDisplayName");
                var cache = new ObjectCache(_directory, classDN);
                return new ClassInfo(_directory, cache, ldapDisplayName);
            }
        }

        public bool IsValidClassName(string className)
        {
            try
            {
                using (_directory.GetClassSchema(className))
                {
                    return true;
                }
            }
            catch (InvalidPathnameException)
            {
                return false;
            }
        }

        public bool IsValidAttributeName(string attributeName)
        {
            try
            {
                using (_directory.GetAttributeSchema(attributeName))
                {
                    return true;
                }
            }
            catch (InvalidPathnameException)
            {
                return false;
            }
        }
    }
}
