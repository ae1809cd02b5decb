using System;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

using DS = System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Data {
    /// <summary>
    /// Wraps a directory search and yields matching objects lazily; the search itself runs on the
    /// first enumeration, not at construction.
    /// </summary>
    public class ArsSearchResults : IEnumerable<LegacyDirectoryObject> {
        private readonly ArsConnection _connection;
        private IEnumerable<ISearchResult> _searchResults;
        private IDirectorySearcher _searcher;
        private readonly ArsGetPreferences _preferences;
        private readonly IDirectory _directory;
        private readonly IEnvironment _environment;

        private IEnumerable<ISearchResult> SearchResults {
            get {
                // The search runs once and its results are kept, so enumerating again reuses them
                // instead of querying the server a second time.
                if (_searchResults == null)
                    _searchResults = _searcher.FindAll();
                return _searchResults;
            }
        }

        /// <summary>
        /// Checks whether or not the specified search result matches the specified pattern for specified object attribute,
        /// taking into account wildcard expressions. Multi-valued attributes are accounted for.
        /// </summary>
        /// <param name="searchResult">The <see cref="SearchResult"/> object representing the search result to be checked.</param>
        /// <param name="attrName">The name of the attribute whose value is to be checked against the specified pattern.</param>
        /// <param name="pattern">The pattern to check the specified attribute value against.</param>
        /// <returns>
        /// True if the specified search result has the specified attribute and at least one of the attribute values matches the specified pattern, false otherwise.
        /// </returns>
        private static bool _IsMatching( ISearchResult searchResult, string attrName, string pattern ) {
            // A null pattern means no filter was given for this attribute, so every result passes.
            if ( pattern == null )
                return true;
            if ( string.Empty == pattern )
                // "Null" filter must match only those objects that do not have the requested attribute.
                return !searchResult.Contains( attrName );

            // Evaluate the pattern just once.
            WildcardPattern wpattern;

            // An attribute that is missing from the result never matches a non-empty pattern.
            if ( searchResult.Contains( attrName ) ) {
                // Supports wildcards in the pattern, including embedded ones that were not
                // originally supported in versions of ARS PowerShell snap-in prior to 1.2.
                wpattern = new WildcardPattern( pattern, WildcardOptions.IgnoreCase );

                // Single values and multi-valued attributes are both turned into an array, so one
                // loop handles both; the result matches if any one value matches.
                foreach ( object value in (object[])QConvert.ToArray( searchResult.GetAttributeValue( attrName ) ) ) {
                    string sv = value as string;
                    // Values that are not strings, and empty strings, are skipped, so they never
                    // match.
                    if ( ( !string.IsNullOrEmpty( sv ) ) && ( wpattern.IsMatch( sv ) ) )
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks whether or not the specified search result matches the search criteria.
        /// Supports client-side match checking for certain PowerShell wildcard expressions
        /// not supported on the server side.
        /// </summary>
        /// <param name="searchResult"><see cref="SearchResult"/> object representing the search result to be checked.</param>
        /// <returns>True if the search result matches the search criteria, false otherwise.</returns>
        private bool _IsMatching( ISearchResult searchResult ) {
            if ( searchResult == null )
                throw new ArgumentNullException( "searchResult" );

            // Loop through all object attributes for which the primary filter was not applied by the LDAP server
            // because wildcard expressions have been included with the filter values in a manner that is not understood
            // by the server. In such a case, check if the object attributes for which the filter values contained
            // unsupported wildcard expressions match the search result.
            foreach ( ArsDirectoryAttribute attr in _preferences.Search.ObjectAttributes ) {
                // Only string values are treated as patterns; any other value type is left to the
                // server-side filter.
                string pattern = attr.Value as string;
                if ( pattern != null ) {
                    // ARS PowerShell snap-in deviates from PowerShell's defined behavior with regard to the
                    // values with wildcard expressions. Contrary to PowerShell's definition, such values are
                    // treated by ARS PowerShell snap-in as wildcard expressions regardless of the wildcard option.
                    // This way existing scripts do not have to change and incorporate the wildcard option explicitly.

                    // If not matching, break immediately.
                    if ( !_IsMatching( searchResult, attr.Name, pattern ) )
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The environment must not be null, because its Directory is read here.
        /// </summary>
        public ArsSearchResults( IEnvironment environment, ArsConnection connection, IDirectorySearcher searcher, ArsGetPreferences preferences ) {
        
            _connection = connection;
            _searcher = searcher;
            _preferences = preferences;
            _directory = environment.Directory;
            _environment = environment;
        }

        #region Client-side filters

        /// <summary>
        /// A date filter that throws is treated as a mismatch, so the object is dropped rather than
        /// ending the whole enumeration.
        /// </summary>
        private bool _MatchClientSideFilters( LegacyDirectoryObject dirObject ) {
            ClientSideFilters filters = this._preferences.Search.ClientFilters;
            try {
                if ( !filters.MatchCreationDate( dirObject ) )
                    return false;
                if ( !filters.MatchChangedDate( dirObject ) )
                    return false;
            }
            catch ( Exception ) {
                return false;
            }
            return true;
        }

        #endregion

        #region Interface IEnumerable implementation.

        public IEnumerator<LegacyDirectoryObject> GetEnumerator() {

            foreach ( ISearchResult result in this.SearchResults ) {
                // The client-side wildcard check runs only in PowerShell wildcard mode; in any
                // other mode the server filter is taken as final.
                if ( this._preferences.Search.WildcardMode != WildcardMode.PowerShell ||
                     this._IsMatching( result ) ) {
                    LegacyDirectoryObject dirObject;
                    if ( this._preferences.Output.IncludeAllProperties ) {
                        // Retrieve all object attributes available in directory.
                        IdentityParameter identity = IdentityParameter.FromDN( AdsPath.GetDN( result.Path ) );
                        // This costs an extra lookup per result, but it returns every attribute,
                        // not just the ones the search loaded.
                        dirObject = this._connection.LookupObject( identity, this._preferences );
                    }
                    else
                        // Retrieve only the attributes returned by the search.
                        dirObject = LegacyDirectoryObject.Create( this._environment, this._connection, result );

                    // The object-type check applies only to tombstone searches that name a type; a
                    // null object skips the check and still goes on to the client-side filters.
                    if ( ( !this._preferences.Search.Tombstone ) ||
                         ( this._preferences.ObjectType == null )
                          || ( dirObject == null ) ||
                         ( String.Equals( this._preferences.ObjectType, dirObject.Type, StringComparison.InvariantCultureIgnoreCase ) ) ) {
                        // Match client side filters.  If successful, yield resulting object.
                        if ( this._MatchClientSideFilters( dirObject ) )
                            yield return dirObject;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the searcher and the cached results; enumerating after this fails, because the
        /// searcher is null when the search has to run again.
        /// </summary>
        public void Close() {
            if ( _searcher != null ) {
                _searcher.Dispose();
                _searcher = null;
            }

            if ( _searchResults == null ) return;
            _searchResults = null;
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
        #endregion

    }
}
