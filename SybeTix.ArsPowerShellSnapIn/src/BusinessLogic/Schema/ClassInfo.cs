/*
 * Describes one schema class: its name as given, its default category read from the class's cached
 * directory object, and the combined attribute list from the class schema.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class ClassInfo : IClassInfo
    {
        private readonly ISchemaCache _schema;
        private readonly IObjectCache _cache;
        private readonly string _ldapDisplayName;

        public ClassInfo(ISchemaCache schema, IObjectCache cache, string ldapDisplayName)
        {
            _schema = schema;
            _cache = cache;
            _ldapDisplayName = ldapDisplayName;
        }

        public string DefaultCategory
        {
            get { return (string)_cache.GetAttributeValue("defaultObjectCategory"); }
        }

        public string LdapDisplayName
        {
            get { return _ldapDisplayName; }
        }

        public string[] AllAttributes
        {
            get
            {
                var schema = _schema.GetClassSchema(LdapDisplayName);
                // Mandatory and optional names are merged ignoring case, so a name listed in both
                // appears once. Each call returns a new array, and the set does not define its
                // order.
                var uniqueNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                uniqueNames.UnionWith(schema.MandatoryAttributes);
                uniqueNames.UnionWith(schema.OptionalAttributes);

                var names = new string[uniqueNames.Count];
                uniqueNames.CopyTo(names);

                return names;
            }
        }
    }
}
