using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;
using System.Runtime.InteropServices;

namespace SybeTix.ArsPowerShellSnapIn.Data {
    /// <summary>
    /// Looks up schema classes, attributes and extended rights, caching each hit under both its
    /// name and its GUID.
    /// </summary>
    public class ArsDirectorySchema {
        private LegacyDirectoryObject _schemaEntry;
		private LegacyDirectoryObject _extendedRightsEntry;

		/// <summary>
		/// This method searches for matching class or property stored in specified
		/// directory.
		/// </summary>
		/// <param name="searchRoot">Schema container.</param>
		/// <param name="filter">Filter representing a search criteria for associated schema object (e.g. LdapDisplayname, schemaIDGuid).</param>
		/// <returns>
		/// If search object is match, it will return object with distinguishedName, LdapDisplayname and SchemaIDGuid.
		/// </returns>
		private LegacyDirectoryObject _FindObject( LegacyDirectoryObject searchRoot, LdapFilter filter ) {
			// Callers that pass a filter matching several objects get only the first result.
			ArsGetPreferences preferences = ArsGetPreferences.Default;
			preferences.Search.SearchRoot = IdentityParameter.FromObject( searchRoot );
			preferences.Search.SearchScope = SearchScope.OneLevel;
			preferences.Search.ExplicitLdapFilter = filter.Evaluate();
			preferences.Output.UseDefaultIncludedProperties = false;
			preferences.Output.AddIncludedProperties( new string[] { "distinguishedName", "lDAPDisplayName", "schemaIDGUID", "name" } );
            // Perform the search.
            ArsSearchResults results = this._schemaEntry.Connection.SearchForObjects( null, preferences );
			// Return the first search result.
			foreach ( LegacyDirectoryObject result in results ) {
				// Returning from the first iteration leaves the search results unclosed.
				return result;
			}
			// There was no search result.
			return null;
		}

		/// <summary>
		/// Searches the object in the cache or AD by it's ldapDisplayName.
		/// </summary>
		/// <param name="ldapDisplayName">Object's ldapDisplayName.</param>
		/// <returns>Object in the form of <see cref="LegacyDirectoryObject"/>. Null if object not found.</returns>
		private object _GetSchemaObject( string ldapDisplayName ) {
			// Search in the cache.
			if ( this._schemaObjectCache.Contains( ldapDisplayName ) )
				return this._schemaObjectCache[ ldapDisplayName ];
			// If not found in the cache, then search the directory by ldapDisplayName.
			LdapFilter filter = LdapFilter.AttributeEqual( "lDAPDisplayName", ldapDisplayName );
			LegacyDirectoryObject result = _FindObject( _schemaEntry, filter );
			// If found, then cache it.
			if ( result != null ) {
				// Hashtable.Add throws on a duplicate key, so caching the same object under a
				// second name would throw here.
				this._schemaObjectCache.Add( result.LdapDisplayName, result );
				// This GUID key is the same form the GUID overload looks up, so a later lookup by
				// GUID hits the cache.
				this._schemaObjectCache.Add( result.Guid.ToString(), result );
			}
			else
				this._schemaObjectCache.Add( ldapDisplayName, null );
			return result;
		}

		/// <summary>
		/// Searches the object in the cache or AD by it's SchemaIdGuid.
		/// </summary>
		/// <param name="schemaIDGUID">Object's SchemaIDGuid.</param>
		/// <returns>Object in form of a <see cref="LegacyDirectoryObject"/>. Null if object is not found.</returns>
		private object _GetSchemaObject( Guid schemaIDGUID ) {
			// Search in the cache.
			if ( this._schemaObjectCache.Contains( schemaIDGUID.ToString() ) ) {
				return this._schemaObjectCache[ schemaIDGUID.ToString() ];
			}
			// If not found in the cache, then search the directory by schemaIDGUID.
			LdapFilter filter = LdapFilter.AttributeEqual( "schemaIDGUID", schemaIDGUID.ToByteArray() );
			LegacyDirectoryObject result = _FindObject( _schemaEntry, filter );
			// If found, then cache it.
			if ( result != null ) {
				this._schemaObjectCache.Add( result.LdapDisplayName, result );
				this._schemaObjectCache.Add( result.Guid.ToString(), result );
			}
			else
				this._schemaObjectCache.Add( schemaIDGUID.ToString(), null );
			return result;
		}

		private ArsExtendedRightObject _GetExtendedRightObject( string name, ArsExtendedRightType type ) {
			ArsExtendedRightObject result = null;
			// Extended-right lookups share the schema cache, keyed by bare name; a name cached by
			// a schema lookup yields null here after the "as" cast.
			if ( this._schemaObjectCache.Contains( name ) ) {
				result = this._schemaObjectCache[ name ] as ArsExtendedRightObject;
			}
			else {
				LdapFilter nameFilter = LdapFilter.AttributeEqual( "name", name );
				LdapFilter extRightTypeFilter = LdapFilter.AttributeEqual( "validAccesses", ( (int)type ).ToString() );
				LdapFilter searchFilter = LdapFilter.And( new LdapFilter[] { nameFilter, extRightTypeFilter } );
				// Perform the search
				result = _FindObject( _extendedRightsEntry, searchFilter ) as ArsExtendedRightObject;
				// If found, cache the result.
				if ( result != null ) {
					this._schemaObjectCache.Add( result.Name, result );
					// The GUID key carries the right type as a suffix, because the same rightsGuid
					// can stand for different access types.
					this._schemaObjectCache.Add( result.Guid.ToString() + result.RightType.ToString(), result );
				}
			}
			return result;
		}

		private ArsExtendedRightObject _GetExtendedRightObject( Guid rightsGuid, ArsExtendedRightType type ) {
			ArsExtendedRightObject result = null;
			string strGuid = rightsGuid.ToString();
			// The key is the GUID string plus the type name, matching the key the name overload
			// stores.
			if ( this._schemaObjectCache.Contains( strGuid + type.ToString() ) ) {
				result = this._schemaObjectCache[ strGuid + type.ToString() ] as ArsExtendedRightObject;
			}
			else {
				LdapFilter guidFilter = LdapFilter.AttributeEqual( "rightsGuid", strGuid );
				LdapFilter extRightTypeFilter = LdapFilter.AttributeEqual( "validAccesses", ( (int)type ).ToString() );
				LdapFilter searchFilter = LdapFilter.And( new LdapFilter[] { guidFilter, extRightTypeFilter } );
				result = _FindObject( _extendedRightsEntry, searchFilter ) as ArsExtendedRightObject;
				if ( result != null ) {
					this._schemaObjectCache.Add( result.Name, result );
					this._schemaObjectCache.Add( strGuid + type.ToString(), result );
				}
			}
			return result;
		}

		/// <summary>
		/// Caches the schema objects found in the schema container.
		/// </summary>       
        private void _CacheSchema() {
			// Prepare search parameters.
            ArsConnection connection = this._schemaEntry.Connection;
            ArsGetPreferences preferences = ArsGetPreferences.Default;
            preferences.Search.SearchRoot = IdentityParameter.FromObject( this._schemaEntry );
			preferences.Search.SearchScope = SearchScope.OneLevel;
			preferences.Search.SizeLimit = 0;
			preferences.Output.AddIncludedProperties( new string[] { "distinguishedName", "lDAPDisplayName", "schemaIDGUID" } );
			// Perform the search.
			ArsSearchResults results = connection.SearchForObjects( null, preferences );
			// Cache the results.
			foreach ( LegacyDirectoryObject result in results ) {
				if ( result is ArsSchemaObject ) {
					this._schemaObjectCache.Add( result.LdapDisplayName, result );
					// This key is a Guid value, not a string, so it does not line up with the
					// string GUID keys the lookups use.
					this._schemaObjectCache.Add( result.Guid, result );
				}
            }
        }

		/// <summary>
		/// The comparer ignores case, so "CN" and "cn" share one entry.
		/// </summary>
		private Hashtable _schemaObjectCache = new Hashtable( StringComparer.InvariantCultureIgnoreCase );

		public ArsDirectorySchema( LegacyDirectoryObject schemaEntry, LegacyDirectoryObject extendedRightsEntry ) {
            this._schemaEntry = schemaEntry;
			this._extendedRightsEntry = extendedRightsEntry;
        }

		/// <summary>
		/// Searches the directory for properties and caches them.
		/// </summary>
		/// <param name="properties">Properties to be cached.</param>
		public void CacheProperties( IEnumerable properties ) {
			// build the filter
			List<LdapFilter> ldapDisplayNameFilters = new List<LdapFilter>();
			// Every item must be a string, or the cast throws.
			foreach ( string propertyName in properties ) {
				// Check if we have this property cached
				if ( !this._schemaObjectCache.ContainsKey( propertyName ) ) {
					// if this is a missing property, build a filter for it
					ldapDisplayNameFilters.Add( LdapFilter.AttributeEqual( "lDAPDisplayName", propertyName ) );
				}
			}
			// if we have all of our properties cached, we can stop here
			LdapFilter searchFilter = LdapFilter.Or( ldapDisplayNameFilters );
			// An empty list of sub-filters gives a null filter, meaning every property is already
			// cached.
			if ( searchFilter == null )
				return;
			ArsGetPreferences preferences = ArsGetPreferences.Default;
			preferences.Search.SearchRoot = IdentityParameter.FromObject( this._schemaEntry );
			preferences.Search.SearchScope = SearchScope.OneLevel;
			preferences.Search.ExplicitLdapFilter = searchFilter.Evaluate();
			preferences.Output.UseDefaultIncludedProperties = false;
			preferences.Output.AddIncludedProperties( new string[] { "distinguishedName", "lDAPDisplayName", "schemaIDGUID", "name" } );
			// perform the search
			ArsSearchResults results = this._schemaEntry.Connection.SearchForObjects( null, preferences );
			// cache the results
			foreach ( LegacyDirectoryObject result in results ) {
				this._schemaObjectCache.Add( result.LdapDisplayName, result );
				this._schemaObjectCache.Add( result.Guid.ToString(), result );
			}
		}

		/// <summary>
		/// Searches the schema and returns the ldapDisplayName of the schema object whose schemaIDGuid
		/// matches the given GUID
		/// </summary>
		/// <param name="propertyGuid">GUID to look for.</param>
		/// <returns>name of the object whose schemaIDGuid = propertyGuid. Null if nothing is found.</returns>
		public string GetSchemaNameByGuid( Guid propertyGuid ) { // schemaIDGUID
			string foundName = null;

			// Goes to the directory directly, with no cache, on every call.
			using ( DirectorySearcher search = new DirectorySearcher( this._schemaEntry.DirectoryEntry ) ) {
				LdapFilter filter = LdapFilter.AttributeEqual( "schemaIDGUID", propertyGuid.ToByteArray() );
				search.SearchScope = SearchScope.OneLevel;
				search.Filter = filter.Evaluate();
				search.PropertiesToLoad.Add( "lDAPDisplayName" );
				SearchResult result = search.FindOne();
				if( result != null )
					foundName = (string)result.Properties[ "lDAPDisplayName" ][ 0 ];
			}

			return foundName;
		}

		/// <summary>
		/// Searches the schema and returns the schemaIDGUID of the schema object whose ldapDisplayName
		/// matches the given name.
		/// </summary>
		/// <param name="name">Searches for an LDAP display name that matches this name.</param>
		/// <returns>GUID representation of the matching name. If not found, <see cref="Guid.Empty"/>.</returns>
		public Guid GetSchemaGuidByName( string name ) {
			Guid foundGuid = Guid.Empty;

            using ( DirectorySearcher search = new DirectorySearcher( this._schemaEntry.DirectoryEntry ) ) {
                LdapFilter filter = LdapFilter.AttributeEqual( "lDAPDisplayName", name );
				search.SearchScope = SearchScope.OneLevel;
                search.Filter = filter.Evaluate();
                search.PropertiesToLoad.Add( "schemaIDGUID" );
                SearchResult result = search.FindOne();
                if ( result != null )
					foundGuid = new Guid( ( (byte[]) result.Properties[ "schemaIDGUID" ][ 0 ] ) );
            }

			return foundGuid;
		}

		/// <summary>
		/// Takes a GUID and returns the name of the extended right object whose rightsGuid matches.
		/// </summary>
		/// <param name="rightGuid">Guid of the rights.</param>
		/// <returns>Name of the right. Null if not found.</returns>
		public string GetExtendedRightByGuid( Guid rightGuid ) {
			// Get extended right object by GUID
			ArsExtendedRightObject ext_right = this.GetExtendedRightObject( rightGuid );
			// return found name, or null if not found
			if ( ext_right != null )
				return ext_right.Name;
			return null;
		}

		/// <summary>
		/// Takes a controlRightsName extendedRight.displayName and returns the matching rightsGuid
		/// </summary>
		public Guid GetExtendedRightByName( string rightName ) {
			// Get extended right object by name.
			ArsExtendedRightObject ext_right = this.GetExtendedRightObject( rightName );
			if ( ext_right != null )
				return this.GetExtendedRightObject( rightName ).Guid;
			return Guid.Empty;
		}

		public ArsClassObject GetClassObject( string ldapDisplayName ) {
			return this._GetSchemaObject( ldapDisplayName ) as ArsClassObject;
		}

		public ArsClassObject GetClassObject( Guid schemaIDGUID ) {
			return this._GetSchemaObject( schemaIDGUID ) as ArsClassObject;
		}

		public ArsPropertyObject GetPropertyObject( string ldapDisplayName ) {
			return this._GetSchemaObject( ldapDisplayName ) as ArsPropertyObject;
		}

		public ArsPropertyObject GetPropertyObject( Guid schemaIDGUID ) {
			return this._GetSchemaObject( schemaIDGUID ) as ArsPropertyObject;
		}

		public ArsExtendedRightObject GetExtendedRightObject( string name ) {
			return _GetExtendedRightObject( name, ArsExtendedRightType.ExtendedRight );
		}

		public ArsExtendedRightObject GetExtendedRightObject( Guid rightsGuid ) {
			return _GetExtendedRightObject( rightsGuid, ArsExtendedRightType.ExtendedRight );
		}

		public ArsExtendedRightObject GetPropertySetObject( string name ) {
			return _GetExtendedRightObject( name, ArsExtendedRightType.PropertySet );
		}

		public ArsExtendedRightObject GetPropertySetObject( Guid rightsGuid ) {
			return _GetExtendedRightObject( rightsGuid, ArsExtendedRightType.PropertySet );
		}

		public ArsExtendedRightObject GetValidatedWriteObject( string name ) {
			return _GetExtendedRightObject( name, ArsExtendedRightType.ValidatedWrite );
		}

		public ArsExtendedRightObject GetValidatedWriteObject( Guid rightsGuid ) {
			return _GetExtendedRightObject( rightsGuid, ArsExtendedRightType.ValidatedWrite );
		}

		/// <summary>
		/// Retrieves the members of a propertySet extended right.
		/// </summary>
		/// <param name="rightsGuid">The GUID of the extended right object</param>
		/// <returns>Array of property objects of the elements in the property set object.</returns>
		public ArsPropertyObject[] GetPropertySetMembers( Guid rightsGuid ) {
			// Returns null, not an empty array, when the property set has no members.
			ArsPropertyObject[] result = null;
			using ( DirectorySearcher search = new DirectorySearcher( this._schemaEntry.DirectoryEntry ) ) {
				LdapFilter filter = LdapFilter.AttributeEqual( "attributeSecurityGUID", rightsGuid.ToByteArray() );
				search.SearchScope = SearchScope.OneLevel;
				// Zero means no client-side size limit, so the server limit applies.
				search.SizeLimit = 0;
				search.Filter = filter.Evaluate();
				search.Asynchronous = false;
				search.CacheResults = true;
				search.PropertiesToLoad.Add( "lDAPDisplayName" );
				SearchResultCollection raw_results = search.FindAll();
				List<ArsPropertyObject> property_objects = new List<ArsPropertyObject>();
				foreach(SearchResult raw_result in raw_results) {
					string atName = (string)raw_result.Properties[ "lDAPDisplayName" ][ 0 ];
					// Each member is resolved through the cache, and this may add a directory
					// query per attribute.
					ArsPropertyObject cur_res = this.GetPropertyObject( atName );
					// This tests the list, not the lookup result, so an unresolved name adds a
					// null entry.
					if ( property_objects != null )
						property_objects.Add( cur_res );
				}
				if ( property_objects.Count > 0 ) {
					result = new ArsPropertyObject[ property_objects.Count ];
					property_objects.CopyTo( result );
				}
			}
			return result;
		}
	}
}
