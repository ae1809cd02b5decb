using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides ability to load additional attributes for <see cref="IObjectCache"/> based on <see cref="IDirectorySearchConfig"/>.
    /// By design implements decorator pattern.
    /// </summary>
    /// <remarks>
    /// Thread-safety: no thread-safety guarantee.
    /// </remarks>
    internal class AttributeLoader : IAttributeLoader
    {
        private readonly IClassFactory classFactory;

        private readonly ISchema schema;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeLoader"/> class.
        /// </summary>
        /// <param name="classFactory">Provides access to object classes.</param>
        /// <param name="schema">Provides access to schema.</param>
        public AttributeLoader(IClassFactory classFactory, ISchema schema)
        {
            this.classFactory = classFactory;
            this.schema = schema;
        }

        /// <summary>
        /// Loads attributes into <paramref name="cache"/> based on <paramref name="config"/>.
        /// </summary>
        /// <param name="cache">Object cache to which attributes are loaded.</param>
        /// <param name="config">Output attribute configuration.</param>
        /// <returns>Decorated <paramref name="cache"/> instance.</returns>
        IObjectCache IAttributeLoader.LoadAttributes(IObjectCache cache, IDirectorySearchConfig config)
        {
            // Returning the cache unchanged keeps this decorator a no-op unless all attributes
            // were requested after the search.
            if (!config.SearchPreferences.LoadAllAttributesAfterSearch)
            {
                return cache;
            }

            var topClass = classFactory.GetTop(cache);
            // Without an object class there is no schema class to list attributes from, so nothing
            // extra is loaded.
            if (topClass.ObjectClass == null)
            {
                return cache;
            }

            IClassInfo classInfo = this.schema.GetClass(topClass.ObjectClass);
            // The case-insensitive set drops duplicate names and lets excludes match regardless of
            // case; e.g. {cn, description, objectGUID} minus {Description} leaves {cn,
            // objectGUID}.
            var attributesNeedLoading = new HashSet<string>(classInfo.AllAttributes, StringComparer.InvariantCultureIgnoreCase);
            // ExcludeAttributes must not be null, because ExceptWith throws on a null argument.
            attributesNeedLoading.ExceptWith(config.Attributes.ExcludeAttributes);

            cache.LoadAttributes(attributesNeedLoading);
            return cache;
        }
    }
}
