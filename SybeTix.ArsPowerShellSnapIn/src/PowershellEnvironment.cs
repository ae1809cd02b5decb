/*
 * Builds the graph of directory services that cmdlet logic reaches through IEnvironment, and holds
 * it. The constructor wires every collaborator from one IDirectory and one IHostServices, and
 * shares a few factories among the services that need them. Order matters because later services
 * take earlier ones as constructor arguments: DirectoryInfo before the schema and the services,
 * the schema before the type filter builder, the lookup before the resolvers and the cache
 * builder, and the DN resolver before the SID and GUID resolvers. Every instance is created
 * eagerly, and the properties only hand back what the constructor stored.
 */
using System;
using System.DirectoryServices.Protocols;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using DirectorySchema = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema.DirectorySchema;
using IIdentityDNResolver = SybeTix.ArsPowerShellSnapIn.BusinessLogic.IIdentityDNResolver;
using RootDSEFactory = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes.RootDSEFactory;
using ClassFactory = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes.ClassFactory;
using IClassFactory = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes.IClassFactory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn
{
    internal class PowershellEnvironment : IEnvironment
    {
        private readonly IDirectory _directory;

        private readonly IHostServices _hostServices;

        private readonly IDirectoryInfo _directoryInfo;
        private readonly IIdentityDNResolver _dnResolver;
        private readonly IIdentitySidResolver _sidResolver;
        private readonly IIdentityGuidResolver _guidResolver;

        private readonly IDefaultSettings _settings;
        private readonly ISchema _schema;
        private readonly IClassFactory _classFactory;
        private readonly IObjectServices _objectServices;
        private readonly IRequirementsValidator _requirementsValidator;
        private readonly IObjectCacheBuilder _objectCacheBuilder;
        private readonly IObjectFactory _objectFactory;
        private readonly IOutputObjectBuilder _objectBuilder;
        private readonly IMultiValueAttributeReader _attributeReader;
        private readonly IAttributeScopeQuery _asq;
        private readonly ITypeFilterBuilder _typeFilterBuilder;

        public PowershellEnvironment(IDirectory directory, IHostServices hostServices)
        {
            // Both arguments are checked before any service is built, so a null never reaches a
            // partly wired graph.
            if (directory == null) throw new ArgumentNullException("directory");
            if (hostServices == null) throw new ArgumentNullException("hostServices");

            _directory = directory;
            _hostServices = hostServices;

            // Each environment gets its own DefaultSettings instance; none is passed in by the
            // caller.
            _settings = new DefaultSettings();
            // These four locals are shared: the cache factory feeds DirectoryInfo and the schema,
            // the extensions and attribute cache factory feed both the object cache factory and
            // the object cache builder, and the root DSE factory feeds DirectoryInfo and the
            // output object factory.
            var directoryExtensions = new DirectoryExtensions(_directory);
            var attributeCacheFactory = new AttributeCacheFactory(new AttributeFactory());
            var cacheFactory = new ObjectCacheFactory(_directory, directoryExtensions, attributeCacheFactory);
            var rootDSEFactory = new RootDSEFactory(_directory);

            // The attribute reader must exist before ASQFactory.Create, which takes it; the class
            // factory reuses the same reader.
            _attributeReader = new MultiValueAttributeReader(_directory);
            _asq = ASQFactory.Create(_directory, _attributeReader);

            // DirectoryInfo comes first among the services because the schema, class factory,
            // object services, requirements validator and lookup all take it; the parameter and
            // _directory are the same object here.
            _directoryInfo = BusinessLogic.DirectoryInfo.Create(directory, cacheFactory, rootDSEFactory);
            _schema = new DirectorySchema(_directory, _directoryInfo, new SnapInSettingsTypeChecker(), cacheFactory);
            _classFactory = new ClassFactory(_directory, _directoryInfo, _attributeReader, new OperationStatusConverter());
            _objectServices = BusinessLogic.Services.ObjectServices.Create(_directory, _directoryInfo);
            _requirementsValidator = new RequirementsValidator(_directory, _directoryInfo);
            // The type filter builder takes the schema, so it must follow it.
            _typeFilterBuilder = new TypeFilterBuilder(_schema);

            // One lookup instance serves both the DN resolver and the object cache builder.
            var lookup = ObjectLookup.Create(directory, _directoryInfo, _typeFilterBuilder, new LookupSearcher(_directory));
            
            _dnResolver = new IdentityResolver(lookup);
            _objectCacheBuilder = new ObjectCacheBuilder(_directory, directoryExtensions, lookup, cacheFactory, attributeCacheFactory);

            // The output object factory needs the class factory, the root DSE factory, the object
            // services and the cache builder, so it is built after all of them; the object builder
            // then wraps that same factory and cache builder.
            _objectFactory = new OutputObjectFactory(_classFactory, rootDSEFactory, _objectServices, _objectCacheBuilder);
            _objectBuilder = new OutputObjectBuilder(_objectCacheBuilder, _objectFactory);
            // The SID and GUID resolvers are built from the DN resolver, the cache builder and the
            // class factory, so they come last.
            _sidResolver = new IdentitySidResolver(_dnResolver, _objectCacheBuilder, _classFactory);
            _guidResolver = new IdentityGuidResolver(_dnResolver, _objectCacheBuilder, _classFactory);
        }

        #region IEnvironment implementation

        /// <summary>
        /// Each property returns the field set in the constructor; no getter builds or replaces a
        /// service.
        /// </summary>
        public IDirectory Directory
        { 
            get { return _directory; }
        }
        public IDirectoryInfo DirectoryInfo
        {
            get { return _directoryInfo; }
        }
        public IIdentityDNResolver DNResolver
        {
            get { return _dnResolver; }
        }
        public IIdentityGuidResolver GuidResolver
        {
            get { return _guidResolver; }
        }
        public IIdentitySidResolver SidResolver
        {
            get { return _sidResolver; }
        }
        public IHostServices HostServices
        {
            get { return _hostServices; }
        }

        public IDefaultSettings DefaultSettings
        {
            get { return _settings; }
        }
        public ISchema Schema
        {
            get { return _schema; }
        }
        public IClassFactory ClassFactory
        {
            get { return _classFactory; }
        }
        public IObjectServices ObjectServices
        {
            get { return _objectServices; }
        }
        /// <summary>
        /// Requires exposes the requirements validator under a name that differs from its field.
        /// </summary>
        public IRequirementsValidator Requires
        {
            get { return _requirementsValidator;  }
        }
        public IObjectCacheBuilder ObjectCacheBuilder
        {
            get { return _objectCacheBuilder;  }
        }
        public IObjectFactory ObjectFactory
        {
            get { return _objectFactory;  }
        }
        public IOutputObjectBuilder ObjectBuilder
        {
            get { return _objectBuilder; }
        }
        public IMultiValueAttributeReader AttributeReader
        {
            get { return _attributeReader; }
        }
        public IAttributeScopeQuery AttributeScopeQuery
        {
            get { return _asq; }
        }
        public ITypeFilterBuilder TypeFilterBuilder
        {
            get { return _typeFilterBuilder; }
        }

        #endregion
    }
}
