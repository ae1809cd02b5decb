/*
 * Represents an extended-right object whose identity comes from its rightsGuid attribute instead
 * of the inherited Guid. The right's member properties are fetched once from the connection's
 * schema using that GUID and indexed by LDAP display name, so Contains can test a property without
 * further lookups.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsExtendedRightObject : LegacyDirectoryObject
    {
        /// <summary>
        /// Keyed case-insensitively by LDAP display name; null until first use.
        /// </summary>
        private Dictionary<string, ArsPropertyObject> _memberProperties = null;
        private Guid? _rightsGuid = null;

        internal ArsExtendedRightObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        private Dictionary<string, ArsPropertyObject> MemberProperties
        {
            get
            {
                if( _memberProperties == null )
                {
                    _memberProperties = new Dictionary<string, ArsPropertyObject>( StringComparer.InvariantCultureIgnoreCase );

                    // A null result leaves the dictionary empty, so Contains returns false for
                    // every property; a repeated display name would make Add throw.
                    ArsPropertyObject[] properties = Connection.Schema.GetPropertySetMembers( Guid );

                    if( properties != null )
                    {
                        foreach( ArsPropertyObject property in properties )
                        {
                            _memberProperties.Add( property.LdapDisplayName, property );
                        }
                    }
                }

                return _memberProperties;
            }
        }

        public override Guid Guid
        {
            get
            {
                if( _rightsGuid == null )
                {
                    string rightsGuid = (string)GetAttributeValue( "rightsGuid" );

                    // rightsGuid is read as a string and parsed once; the Guid constructor throws
                    // on a malformed string.
                    _rightsGuid = new Guid( rightsGuid );
                }

                return _rightsGuid.Value;
            }
        }

        public ArsExtendedRightType RightType
        {
            get
            {
                // validAccesses is unboxed as int and cast straight to the enum, so bits without a
                // named member pass through unchanged.
                return (ArsExtendedRightType)((int)GetAttributeValue( "validAccesses" ));
            }
        }

        public bool Contains( ArsPropertyObject property )
        {
            return MemberProperties.ContainsKey( property.LdapDisplayName );
        }

    }
}
