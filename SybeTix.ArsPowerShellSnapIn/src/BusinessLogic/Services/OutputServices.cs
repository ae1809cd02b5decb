using System.Collections.Generic;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    /*
     * IOutputServices.
     * Exposes high level Output services for use.
     */
    public class OutputServices : IOutputServices
    {
        private readonly ISchema _schema;
        private readonly IObjectFactory _objectFactory;
        private readonly IClassFactory _classFactory;
        private readonly IAttributeValueConverter _converter;
        private readonly ISearchPreferences _searchPreferences;
        private readonly IOutputAttributes _outputAttributes;

        public OutputServices(ISchema schema, IObjectFactory objectFactory, IClassFactory classFactory, IAttributeValueConverter converter, ISearchPreferences preferences, IOutputAttributes outputAttributes)
        {
            _schema = schema;
            _searchPreferences = preferences;
            _outputAttributes = outputAttributes;
            _converter = converter;
            _classFactory = classFactory;
            _objectFactory = objectFactory;
        }

        /* Loads the objects attribute data based on configuration */
        public void LoadProperties(IObjectCache cache)
        {
            // Extra attributes load only when this preference is set. Otherwise the cache keeps
            // only what the search returned.
            if (!_searchPreferences.LoadAllAttributesAfterSearch)
            {
                return; // We dont need to load attributes
            }

            ITopClass topClass = _classFactory.GetTop(cache);

            // Without an objectClass there is no schema class to list attributes from.
            if (topClass.ObjectClass == null)
            {
                return;
            }

            IClassInfo classInfo = _schema.GetClass(topClass.ObjectClass);

            var loadAttributes = new HashSet<string>(classInfo.AllAttributes);

            // Excluded attributes are removed before loading.
            loadAttributes.ExceptWith(_outputAttributes.ExcludeAttributes);

            cache.LoadAttributes(loadAttributes);
        }

        /* Gets the appropriate psObject based on configuration */
        public PSObject GetPSObject(IObjectCache cache)
        {
            PSObject psObject;

            // With serialization on, the output is a bare PSObject that carries only note
            // properties. Otherwise the typed object's own properties come first.
            if (_searchPreferences.SerializeObjects)
            {
                psObject = new PSObject();
            }
            else
            {
                IGenericDirectoryObject directoryObject = _objectFactory.Create(cache);

                psObject = new PSObject(directoryObject);
            }

            AttachDynamicProperties(psObject, cache);

            return psObject;
        }

        private void AttachDynamicProperties(PSObject psObject, IObjectCache cache)
        {
            // We add all properties that exist only on the DirectorySearcher data
            // ie, the attributes read from directory. The ones that are mentioned in
            // an individual object type have been added. This will provide dynamic
            // properties to an object in addition to being strongly typed where
            // available
            foreach (IDirectoryAttribute propertyObject in cache.AttributesInCache)
            {
                // A property the typed object already defines is never replaced. Only attributes
                // without a matching property name are added.
                if (psObject.Properties.Match(propertyObject.Name).Count == 0)
                {
                    object value = propertyObject.Value;

                    // The serialized form takes precedence over the user-friendly conversion. With
                    // neither set, the raw cached value is used.
                    if (_searchPreferences.SerializeObjects)
                    {
                        value = _converter.Serialize(propertyObject);
                    }
                    else if (_searchPreferences.ConvertToUserFriendly)
                    {
                        value = _converter.ToUserFriendly(propertyObject);
                    }

                    psObject.Properties.Add(new PSNoteProperty(propertyObject.Name, value));
                }
            }

            // We have to add the additional properties for data that is not loaded in cache like unmodeled attributes
            foreach (string additionalAttribute in _outputAttributes.IncludeAttributes)
            {
                // A requested attribute that is not already present gets a null property, so every
                // included name shows in the output.
                if (psObject.Properties.Match(additionalAttribute).Count == 0)
                {
                    psObject.Properties.Add(new PSNoteProperty(additionalAttribute, null));
                }
            }
        }
    }
}
