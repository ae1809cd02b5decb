/*
 * Represents a schema attribute and resolves its ADSI schema entry to learn the attribute's
 * syntax. The entry is looked up through the connection by the pseudo DN "schema/" plus the LDAP
 * display name. The name-based constructor does this eagerly; otherwise PropertyEntry does it on
 * first use. Syntax then reads the native property's syntax string and turns it into an ISyntax,
 * caching the result.
 */
using System;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPropertyObject : ArsSchemaObject
    {
        private LegacyDirectoryObject _propertyEntry;
        private BusinessLogic.Schema.ISyntax _syntax = null;

        public ArsPropertyObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
            // Both arguments may be null, as the name-based constructor passes; each is traced
            // only when present.
            if( directoryObject != null )
            {
                Connection.HostServices.DebugTrace( string.Format( "ctor: {0}", directoryObject.DirectoryEntry.Path ) );
            }

            if( searchResult != null )
            {
                Connection.HostServices.DebugTrace( string.Format( "ctor: {0}", searchResult.Path ) );
            }
        }

        public ArsPropertyObject( IEnvironment environment, ArsConnection connection, string ldapDisplayName )
            : base( environment, connection, null, null )
        {
            // Resolving here means PropertyEntry finds _propertyEntry already set and does not
            // look it up again.
            IdentityParameter id = IdentityParameter.FromPseudoDN( "schema/" + ldapDisplayName );

            _propertyEntry = Connection.LookupObject( id );
        }

        protected LegacyDirectoryObject PropertyEntry
        {
            get
            {
                if( _propertyEntry == null )
                {
                    IdentityParameter id = IdentityParameter.FromPseudoDN( "schema/" + LdapDisplayName );

                    _propertyEntry = Connection.LookupObject( id );
                }

                return _propertyEntry;
            }
        }

        public BusinessLogic.Schema.ISyntax Syntax
        {
            get
            {
                try
                {
                    if( _syntax == null )
                    {
                        // If the native object is not an IADsProperty, the as-cast gives null and
                        // the member access throws, which the catch below absorbs.
                        string syntax = ( PropertyEntry.DirectoryEntry.NativeObject as global::Interop.ActiveDs.IADsProperty ).Syntax;

                        _syntax = BusinessLogic.Schema.ArsAttributeSyntax.Create( syntax );
                    }
                }
                catch( Exception )
                {
                    // silence
                }

                // After a failure _syntax stays null, so null is returned and the lookup is tried
                // again on the next read.
                return _syntax;
            }
        }
    }
}
