/*
 * Wraps a schema attribute. Its schema entry is looked up through the pseudo-DN "schema/" plus its
 * LDAP display name, either at construction or lazily on first use. Syntax reads the ADSI
 * IADsProperty.Syntax of that entry and converts it with ArsAttributeSyntax.Create, caching the
 * result.
 */
using System;
using Interop.ActiveDs;
using Microsoft.Practices.Unity;
using NLog;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPropertyObject : ArsSchemaObject
    {
        private LegacyDirectoryObject _propertyEntry;
        private ISyntax _syntax;

        public ArsPropertyObject(IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult) 
            : base(environment, connection, directoryObject, searchResult)
        {
            if (directoryObject != null)
                Connection.HostServices.DebugTrace(string.Format("ctor: {0}", directoryObject.DirectoryEntry.Path));
            if (searchResult != null)
                Connection.HostServices.DebugTrace(string.Format("ctor: {0}", searchResult.Path));
        }

        /// <summary>
        /// Unlike the other constructor, this one performs the schema lookup immediately.
        /// </summary>
        public ArsPropertyObject(IEnvironment environment, ArsConnection connection, string ldapDisplayName)
            : base(environment, connection, null, null)
        {
            IdentityParameter identityParameter = IdentityParameter.FromPseudoDN("schema/" + ldapDisplayName);
            _propertyEntry = Connection.LookupObject(identityParameter);
        }

        protected LegacyDirectoryObject PropertyEntry
        {
            get
            {
                // The result is cached only when non-null, so a failed lookup is retried on every
                // access.
                if (_propertyEntry == null) {
                    IdentityParameter identityParameter = IdentityParameter.FromPseudoDN("schema/" + LdapDisplayName);
                    _propertyEntry = Connection.LookupObject(identityParameter);
                }
                return _propertyEntry;
            }
        }

        public ISyntax Syntax
        {
            get
            {
                // Any failure, including a NativeObject that is not an IADsProperty, is swallowed.
                // Syntax then returns null and tries again on the next read.
                try {
                    if (_syntax == null) {
                        var prop = PropertyEntry.DirectoryEntry.NativeObject as IADsProperty;
                        string sintax = prop.Syntax;
                        _syntax = ArsAttributeSyntax.Create(sintax);
                    }
                } catch (Exception) {
                }

                return _syntax;
            }
        }
    }
}
