/*
 * Builds a typed output object from a directory object's cache, picking a .NET type from its
 * objectClass and creating it through reflection; it also picks the RootDSE object type from the
 * server type. The type is chosen as follows: no objectClass gives GenericDirectoryObject; a
 * mapped class gives the mapped type; otherwise the result is ArsDirectoryObject, or
 * GenericActiveRolesObject when the class hierarchy contains edsTop. Types that are or derive from
 * ArsDirectoryObject also receive a cache of the object's domain, found through IObjectServices.
 * One OutputObjectBuilder, created with this factory, is passed to every object the factory
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class OutputObjectFactory : IObjectFactory
    {
        private readonly IClassFactory _classFactory;
        private readonly IObjectServices _objectServices;
        private readonly IOutputObjectBuilder _objectBuilder;
        private readonly IRootDSEFactory _rootDSEFactory;

        /// <summary>
        /// Lookup ignores case, so "User" finds the entry for "user".
        /// </summary>
        private readonly Dictionary<string, Type> _typeMap = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);

        public OutputObjectFactory(IClassFactory classFactory, IRootDSEFactory rootDSEFactory, IObjectServices objectServices, IObjectCacheBuilder cacheBuilder)
        {
            _classFactory = classFactory;
            _objectServices = objectServices;
            _rootDSEFactory = rootDSEFactory;
            // The builder is given this factory, and the same builder instance is handed to every
            // object created here.
            _objectBuilder = new OutputObjectBuilder(cacheBuilder, this);

            // Dictionary.Add throws on a duplicate key, so every class name in this list must be
            // unique.
            _typeMap.Add("user", typeof (ArsUserObject));
            _typeMap.Add("domainDNS", typeof (DomainDNSObject));
            _typeMap.Add("computer", typeof (ArsComputerObject));
            _typeMap.Add("group", typeof (ArsGroupObject));
            _typeMap.Add("msDS-PasswordSettings", typeof (ArsPasswordSettingObject));
            _typeMap.Add("edsAccessTemplate", typeof (AccessTemplateObject));
            _typeMap.Add("edsACE", typeof (ATLinkObject));
            _typeMap.Add("foreignSecurityPrincipal", typeof(ForeignSecurityPrincipalObject));
        }

        private Type GetObjectType(IObjectCache cache)
        {
            ITopClass topClass = _classFactory.GetTop(cache);

            string objectClass = topClass.ObjectClass;

            // Without an objectClass no mapping or hierarchy test is possible, so the most general
            // type is used.
            if (objectClass == null)
            {
                return typeof (GenericDirectoryObject);
            }

            Type objectType;

            if (_typeMap.TryGetValue(objectClass, out objectType))
            {
                return objectType;
            }

            // Unmapped classes are split by hierarchy: edsTop marks an ActiveRoles-specific class,
            // and any other class becomes an ArsDirectoryObject.
            if (!topClass.ObjectClassHierarchy.Contains("edsTop"))
            {
                return typeof (ArsDirectoryObject);
            }

            return typeof (GenericActiveRolesObject);
        }

        public GenericDirectoryObject Create(IObjectCache cache)
        {
            Type objectType = GetObjectType(cache);
            
            // The IsSubclassOf test covers mapped types that derive from ArsDirectoryObject, so
            // they too take the domain-aware constructor.
            if (objectType == typeof (ArsDirectoryObject) || objectType.IsSubclassOf(typeof (ArsDirectoryObject)))
            {
                string domainDN = _objectServices.GetObjectDomainDN(cache);

                // A second cache is built for the object's domain on the same directory connection
                // as the object itself.
                var domainCache = new ObjectCache(cache.Directory, domainDN);

                // GetConstructor finds only public instance constructors whose parameter types
                // match exactly, so every type that takes this branch must declare one with these
                // four parameters in this order.
                ConstructorInfo constructor = objectType.GetConstructor(new[] {typeof (IObjectCache), typeof (IObjectCache), typeof (IClassFactory), typeof (IOutputObjectBuilder)});

                // The as cast yields null if the constructed object is not a
                // GenericDirectoryObject.
                return constructor.Invoke(new object[] { cache, domainCache, _classFactory, _objectBuilder }) as GenericDirectoryObject;
            }
            else
            {
                // Every type that takes this branch must declare a public constructor with exactly
                // these three parameter types.
                ConstructorInfo constructor = objectType.GetConstructor(new[] {typeof (IObjectCache), typeof (IClassFactory), typeof (IOutputObjectBuilder)});

                return constructor.Invoke(new object[] { cache, _classFactory, _objectBuilder }) as GenericDirectoryObject;
            }
        }

        public RootDSEObject CreateRootDSE(IObjectCache cache)
        {
            switch (cache.Directory.ServerType)
            {
                case ServerType.ActiveDirectoryDomainServices:
                    return new ADDSRootDSEObject(cache, _rootDSEFactory, _objectBuilder);

                case ServerType.ActiveDirectoryLightweightDirectoryService:
                    return new ADLDSRootDSEObject(cache, _rootDSEFactory, _objectBuilder);

                case ServerType.ActiveRoles:
                    return new ArsRootDSEObject(cache, _rootDSEFactory, _objectBuilder);

                // Any server type not named above is given the AD DS RootDSE object.
                default:
                    return new ADDSRootDSEObject(cache, _rootDSEFactory, _objectBuilder);
            }
        }
    }
}
