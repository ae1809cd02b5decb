/*
 * Builds the typed output object for a loaded directory entry. The object class picks a type from
 * a fixed map, with fallbacks by class hierarchy, and the type is built through reflection with or
 * without a domain cache. The factory owns an OutputObjectBuilder that points back at itself, so
 * created objects can load related entries through the same factory. Root DSE objects are chosen
 * by server type instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public class OutputObjectFactory : IObjectFactory
    {
        readonly IClassFactory classFactory;

        readonly IObjectServices objectServices;
        readonly IOutputObjectBuilder objectBuilder;
        readonly IRootDSEFactory rootDSEFactory;
        readonly IObjectCacheBuilder cacheBuilder;

        /// <summary>
        /// Keyed by objectClass and case-insensitive, so "Group" and "group" both map to
        /// ArsGroupObject.
        /// </summary>
        readonly Dictionary<string, Type> typeMap = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);

        public OutputObjectFactory(IClassFactory classFactory, IRootDSEFactory rootDSEFactory, IObjectServices objectServices, IObjectCacheBuilder cacheBuilder)
        {
            this.classFactory = classFactory;
            this.objectServices = objectServices;
            this.rootDSEFactory = rootDSEFactory;
            // The builder gets this factory before the type map is filled, which works because
            // nothing is built until Create is called.
            objectBuilder = new OutputObjectBuilder(cacheBuilder, this);
            this.cacheBuilder = cacheBuilder;


            typeMap.Add("user", typeof(ArsUserObject));
            typeMap.Add("domainDNS", typeof(DomainDNSObject));
            typeMap.Add("computer", typeof(ArsComputerObject));
            typeMap.Add("group", typeof(ArsGroupObject));
            typeMap.Add("msDS-PasswordSettings", typeof(ArsPasswordSettingObject));
            typeMap.Add("edsAccessTemplate", typeof(AccessTemplateObject));
            typeMap.Add("edsACE", typeof(ATLinkObject));
            typeMap.Add("foreignSecurityPrincipal", typeof(ForeignSecurityPrincipalObject));
            typeMap.Add("edsWorkflowDefinition", typeof(WorkflowDefinitionObject));
        }

        /// <summary>
        /// No object class gives GenericDirectoryObject, a mapped class gives its mapped type, an
        /// unmapped class without edsTop in its hierarchy gives ArsDirectoryObject, and any other
        /// unmapped class gives GenericActiveRolesObject.
        /// </summary>
        Type GetObjectType(IObjectCache cache)
        {
            var top = classFactory.GetTop(cache);
            var objectClass = top.ObjectClass;
            if (objectClass == null) return typeof(GenericDirectoryObject);

            Type result;
            if (typeMap.TryGetValue(objectClass, out result))
                return result;

            // default for ADS and ADAM
            if (!top.ObjectClassHierarchy.Contains("edsTop")) return typeof(ArsDirectoryObject);
            return typeof(GenericActiveRolesObject);
        }

        public IGenericDirectoryObject Create(IObjectCache cache)
        {
            var type = GetObjectType(cache);

            // Types based on ArsDirectoryObject also receive the cache of the object's domain,
            // found through the object services and loaded by DN; each such type needs a public
            // constructor taking exactly two caches, the class factory and the builder.
            if (type == typeof(ArsDirectoryObject) || type.IsSubclassOf(typeof(ArsDirectoryObject)))
            {
                var objectDomainDN = objectServices.GetObjectDomainDN(cache);
                var domainCache = cacheBuilder.FromDN(objectDomainDN);
                var constructor = type.GetConstructor(new[] { typeof(IObjectCache), typeof(IObjectCache), typeof(IClassFactory), typeof(IOutputObjectBuilder) });

                return constructor.Invoke(new object[] { cache, domainCache, classFactory, objectBuilder }) as GenericDirectoryObject;
            }
            else
            {
                // Other types need a public constructor taking one cache, the class factory and
                // the builder, since GetConstructor matches that exact list.
                var constructor = type.GetConstructor(new[] { typeof(IObjectCache), typeof(IClassFactory), typeof(IOutputObjectBuilder) });
                return constructor.Invoke(new object[] { cache, classFactory, objectBuilder }) as GenericDirectoryObject;
            }
        }

        public RootDSEObject CreateRootDSE(IObjectCache cache)
        {
            // Unknown server types fall through the switch to the Active Directory root DSE
            // object.
            switch (cache.Directory.ServerType)
            {
                case ServerType.ActiveDirectory:
                    return new ADDSRootDSEObject(cache, rootDSEFactory, objectBuilder);

                case ServerType.ApplicationDirectory:
                    return new ADLDSRootDSEObject(cache, rootDSEFactory, objectBuilder);

                case ServerType.ActiveRoles:
                    return new UI.ArsRootDSEObject(cache, rootDSEFactory, objectBuilder);
            }
            // unknown dir, return the most generic
            return new ADDSRootDSEObject(cache, rootDSEFactory, objectBuilder);
        }
    }
}
