/*
 * Resolves schema class and attribute names for one directory connection and memoizes the results
 * in SchemaCache, keyed by a server id and the display name. A lookup checks the cache first,
 * reads the schema only on a miss, then stores the result. A missing name surfaces as a class- or
 * attribute-not-found exception, which the validity checks turn into false.
 */
using DirectoryAccess = SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
	public class DirectorySchema : ISchema
	{
		private readonly DirectoryAccess.IDirectory directory;
		private readonly IDirectoryInfo directoryInfo;
		private readonly IAttributeTypeChecker typeChecker; 
		private readonly IObjectCacheFactory objectCacheFactory;
        private readonly string serverId;

		public DirectorySchema(DirectoryAccess.IDirectory directory, IDirectoryInfo directoryInfo, IAttributeTypeChecker typeChecker, IObjectCacheFactory objectCacheFactory)
		{
			this.directory = directory;
			this.directoryInfo = directoryInfo;
			this.typeChecker = typeChecker;
			this.objectCacheFactory = objectCacheFactory;

            // Uniquely identify target server with server id
            serverId = this.directory.GetAdsPath(string.Empty);
		}

		public IClassInfo GetClass(string ldapDisplayName)
		{
		    var cachedClassInfo = SchemaCache.GetClassInfo(serverId, ldapDisplayName);
            if (cachedClassInfo != null)
            {
                return cachedClassInfo;
            }

		    try
			{
				DirectoryAccess.IClassSchema classSchema = directory.GetClassSchema(ldapDisplayName);
				// The cache id is built as "CN=" plus the class's CN, a comma, and the schema
				// naming context, for example CN=User followed by the context DN.
				string classSchemaCacheId = "CN=" + classSchema.CN + "," + directoryInfo.SchemaNamingContext;
				IObjectCache cache = objectCacheFactory.Create(classSchemaCacheId);
				var classInfo = new ClassInfo(classSchema, cache, ldapDisplayName);
			    SchemaCache.SetClassInfo(serverId, ldapDisplayName, classInfo);
				return classInfo;
			}
			catch (DirectoryAccess.InvalidPathnameException e)
			{
				throw new ClassNotFoundException(ErrorMessage.CanNotFindClassWithName(ldapDisplayName), e);
			}
		}

		public IAttributeInfo GetAttribute(string ldapDisplayName)
		{
			// Query attribute in SchemaCache firstly. If attribute was in the cache return it.
			var storedAttributeInfo = SchemaCache.GetAttributeInfo(serverId, ldapDisplayName);
			if (storedAttributeInfo != null)
			{
				return storedAttributeInfo;
			}

			// Create attribute from schema
			try
			{
				// The attribute schema object is disposed once its syntax has been turned into an
				// ArsAttributeSyntax, so the cached AttributeInfo does not depend on it.
				using (var attributeSchema = directory.GetAttributeSchema(ldapDisplayName))
				{
					var attributeInfo = new AttributeInfo(ArsAttributeSyntax.Create(attributeSchema.Syntax, typeChecker));
					SchemaCache.SetAttributeInfo(serverId, ldapDisplayName, attributeInfo);
					return attributeInfo;
				}
			}
			catch (DirectoryAccess.InvalidPathnameException e)
			{
				throw new AttributeNotFoundException(ErrorMessage.CanNotFindAttributeWithName(ldapDisplayName), e);
			}
		}

		public IClassInfo GetClassByDN(string classDN)
		{
			using (DirectoryAccess.IDirectoryObject directoryObject = directory.FastBindToObject(classDN))
			{
				// Only lDAPDisplayName is loaded before reading it; the name is then resolved
				// through GetClass and its cache.
				directoryObject.GetInfo("lDAPDisplayName");

				string ldapDisplayName = (string)directoryObject.GetAttributeValue("lDAPDisplayName");

				return GetClass(ldapDisplayName);
			}
		}

		/// <summary>
		/// Only ClassNotFoundException means invalid; any other failure from GetClass propagates to
		/// the caller.
		/// </summary>
		public bool IsValidClassName(string className)
		{
			try
			{
				GetClass(className);
				return true;
			}
			catch (ClassNotFoundException)
			{
				// The class could not be found in the schema, so the name is not valid.
				return false;
			}
		}

		/// <summary>
		/// A successful lookup also fills the cache, so a later GetAttribute for the same name
		/// skips the directory.
		/// </summary>
		public bool IsValidAttributeName(string attributeName)
		{
			try
			{
				GetAttribute(attributeName);
				return true;
			}
			catch (AttributeNotFoundException)
			{
				return false;
			}
		}
	}
}
