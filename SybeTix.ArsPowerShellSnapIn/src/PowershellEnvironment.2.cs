/*
 * Builds and holds the object graph a cmdlet needs to read a directory and turn its entries into
 * output objects. The constructor wires every service by hand from the given IDirectory and shares
 * single factory instances among the services that need them. The IEnvironment members then hand
 * out the directory, its info, the default settings, the object cache builder and the output
 * object builder. Services that are not exposed directly still reach callers inside the objects
 * built from them.
 */
using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn
{
    class PowershellEnvironment : IEnvironment
    {
        private readonly IDirectory _directory;
        private readonly IDirectoryInfo _directoryInfo;
        private readonly IDefaultSettings _settings;

        private readonly ISchema _schema;
        private readonly IClassFactory _classFactory;
        private readonly IObjectServices _objectServices;
        private readonly IObjectCacheBuilder _objectCacheBuilder;
        private readonly IObjectFactory _objectFactory;
        private readonly IOutputObjectBuilder _objectBuilder;
        private readonly IMultiValueAttributeReader _attributeReader;
        private readonly ITypeFilterBuilder _typeFilterBuilder;

        public PowershellEnvironment(IDirectory directory, IHostServices hostServices)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (hostServices == null)
                throw new ArgumentNullException("hostServices");

            _directory = directory;

            // One DirectoryExtensions instance is shared by the object cache factory and the
            // object cache builder.
            DirectoryExtensions directoryExtensions = new DirectoryExtensions(_directory);
            _settings = new DefaultSettings();
                      
            AttributeFactory attributeFactory = new AttributeFactory();
            AttributeCacheFactory attributeCacheFactory = new AttributeCacheFactory(attributeFactory);
            // This object cache factory goes to DirectoryInfo, the schema and the cache builder,
            // and RootDSEFactory goes to DirectoryInfo and the output object factory.
            ObjectCacheFactory objectCacheFactory = new ObjectCacheFactory(_directory, directoryExtensions,
                                                                            attributeCacheFactory);
            RootDSEFactory rootDSEFactory = new RootDSEFactory(_directory);
            
            _attributeReader = new MultiValueAttributeReader(_directory);
            // The order of construction is fixed by dependencies. Directory info needs the object
            // cache factory and the root DSE factory, and the schema, class factory, object
            // services and lookup all need directory info, so it must exist before them.
            _directoryInfo = BusinessLogic.DirectoryInfo.Create(directory, objectCacheFactory, rootDSEFactory);


            // The schema gets a SnapInSettingsTypeChecker, which keeps no state and reads the
            // SnapinSettings lists on each call. As a result, date and time-span lists changed
            // later by Set-QADPSSnapinSettings affect later checks.
            _schema = new DirectorySchema(_directory,
                                          _directoryInfo,
                                          new SnapInSettingsTypeChecker(),
                                          objectCacheFactory);

            _classFactory = new ClassFactory(_directory, _directoryInfo, _attributeReader, new OperationStatusConverter());
            _objectServices = ObjectServices.Create(_directory, _directoryInfo);
            
            // The type filter builder needs the finished schema, and it is in turn needed by the
            // lookup that the cache builder uses.
            _typeFilterBuilder = new TypeFilterBuilder(_schema);

            ILookup lookup = ObjectLookup.Create(directory,
                                                 _directoryInfo,
                                                 _typeFilterBuilder,
                                                 new LookupSearcher(_directory));

            _objectCacheBuilder = new ObjectCacheBuilder(_directory,
                                                         directoryExtensions,
                                                         lookup,
                                                         objectCacheFactory,
                                                         attributeCacheFactory);

            // The output object factory and builder come last, because they combine the class
            // factory, root DSE factory, object services and cache builder built above.
            _objectFactory = new OutputObjectFactory(_classFactory,
                                                     rootDSEFactory,
                                                     _objectServices,
                                                     _objectCacheBuilder);

            _objectBuilder = new OutputObjectBuilder(_objectCacheBuilder,
                                                     _objectFactory);
        }

       #region IEnvironment Members

        public IDirectory Directory
        {
            get { return _directory; }
        }

        public IDirectoryInfo DirectoryInfo
        {
            get { return _directoryInfo; }
        }

        public IDefaultSettings DefaultSettings
        {
            get { return _settings; }
        }

        public IObjectCacheBuilder ObjectCacheBuilder
        {
            get { return _objectCacheBuilder; }
        }

        public IOutputObjectBuilder ObjectBuilder
        {
            get { return _objectBuilder; }
        }

        #endregion
    }
}
