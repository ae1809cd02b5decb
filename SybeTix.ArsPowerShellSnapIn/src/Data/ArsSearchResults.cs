/*
 * Presents the results of a directory search as a sequence of directory objects. The searcher runs
 * lazily, on first enumeration, and the raw results are cached. Each result may pass through a
 * PowerShell-style wildcard check on the preference attributes. It is then turned into an object,
 * either by a full lookup or straight from the result data. A tombstone object-type check and
 * creation/change date filters follow, and only survivors are yielded. Close disposes both the
 * searcher and the cached results.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsSearchResults : IEnumerable<LegacyDirectoryObject>
    {
        #region Private Data

        private readonly ArsConnection              _connection;
        /// <summary>
        /// Filled once by SearchResults; later enumerations reuse the same collection instead of
        /// searching again.
        /// </summary>
        private ISearchResultCollection             _searchResults;
        private IDirectorySearcher                  _searcher;
        private readonly ArsGetPreferences          _preferences;
        private readonly IDirectory                 _directory;
        private readonly IEnvironment               _environment;

        #endregion
        #region Properties

        private ISearchResultCollection SearchResults
        {
            get
            {
                if(_searchResults == null)
                {
                    _searchResults = _searcher.FindAll();
                }

                return _searchResults;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A null pattern matches anything. An empty pattern matches only when the attribute is
        /// absent. Otherwise the attribute must exist and at least one non-empty string value must
        /// match case-insensitively; e.g. pattern "sm*" matches values ["", "Smith"] through
        /// "Smith".
        /// </summary>
        private static bool _IsMatching(ISearchResult searchResult, string attrName, string pattern)
        {
            if(pattern == null)
            {
                return true;
            }

            if(string.Empty == pattern)
            {
                GC.KeepAlive(searchResult);
                return !searchResult.Contains(attrName);
            }
            
            if(searchResult.Contains(attrName))
            {
                var wildcardPattern = new WildcardPattern(pattern, WildcardOptions.IgnoreCase);

                // Values are walked as an array, so multi-valued attributes match if any single
                // value matches; non-string and empty values are skipped.
                foreach(var currentValue in (object[])QConvert.ToArray(searchResult.GetAttributeValue(attrName)))
                {
                    var cnValue = currentValue as string;

                    if(string.IsNullOrEmpty(cnValue) == false && wildcardPattern.IsMatch(cnValue))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if a search result has the necessary matching attributes set correctly.
        /// </summary>
        /// <param name="searchResult"></param>
        /// <returns></returns>
        private bool _IsMatching(ISearchResult searchResult)
        {
            if(searchResult == null)
            {
                throw new ArgumentNullException("searchResult");
            }

            // All string-valued preference attributes must match (logical AND); attributes whose
            // value is not a string impose no condition.
            foreach(var attr in _preferences.Search.ObjectAttributes)
            {
                var searchText = attr.Value as string;

                if(searchText != null)
                {
                    if(_IsMatching(searchResult, attr.Name, searchText) == false)
                    {
                        return false;
                    }
                }
            }

            GC.KeepAlive(searchResult);
            return true;
        }

        #endregion
        #region Internal Methods

        public ArsSearchResults(IEnvironment environment, ArsConnection connection, IDirectorySearcher searcher, 
                                ArsGetPreferences preferences)
        {
            _connection = connection;
            _searcher = searcher;
            _preferences = preferences;
            _directory = environment.Directory;
            _environment = environment;
        }
        #endregion

        /// <summary>
        /// Checks the creation and change date client side filters; any failure while checking counts as no match.
        /// </summary>
        /// <param name="dirObject"></param>
        /// <returns></returns>
        private bool _MatchClientSideFilters(LegacyDirectoryObject dirObject)
        {
            ClientSideFilters filter = _preferences.Search.ClientFilters;
            try
            {
                // The creation date filter is checked first and the changed date filter second,
                // and both must pass.
                if(false == filter.MatchCreationDate(dirObject))
                    return false;
                if(false == filter.MatchChangedDate(dirObject))
                    return false;
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Provides strongly typed enumerator for LegacyDirectoryObject
        /// </summary>
        /// <returns></returns>
        public IEnumerator<LegacyDirectoryObject> GetEnumerator()
        {
            foreach(ISearchResult result in SearchResults)
            {
                // Wildcard filtering runs only in PowerShell wildcard mode; in any other mode
                // every result passes this step.
                if(_preferences.Search.WildcardMode != WildcardMode.PowerShell || this._IsMatching(result))
                {
                    LegacyDirectoryObject directoryObject;
                    // With all properties requested, the object is re-read from the directory by
                    // its DN; otherwise it is built from the data already in the search result.
                    if(_preferences.Output.IncludeAllProperties)
                    {
                        // Connection.LookupObject builds proper DirectoryObject from directory
                        IdentityParameter parms = IdentityParameter.FromDN(AdsPath.GetDN(result.Path));
                        directoryObject = _connection.LookupObject(parms, _preferences);
                    }
                    else
                    {
                        directoryObject = LegacyDirectoryObject.Create(
                            _environment, _connection, result);
                    }

                    // The object-type check applies only to tombstone searches with an ObjectType
                    // set. The comparison ignores case, so "user" matches "User"; a null object
                    // skips this check.
                    if(!_preferences.Search.Tombstone ||
                        _preferences.ObjectType == null ||
                        directoryObject == null ||
                        string.Equals(_preferences.ObjectType, directoryObject.Type, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if(_MatchClientSideFilters(directoryObject))
                            yield return directoryObject;
                    }
                }
            }
        }

        /// <summary>
        /// Safe to call twice: each field is nulled after disposal, so a second call does nothing.
        /// </summary>
        public void Close()
        {
            if(_searcher != null)
            {
                _searcher.Dispose();
                _searcher = null;
            }

            if(_searchResults == null)
            {
                return;
            }

            _searchResults.Dispose();
            _searchResults = null;
        }

        /// <summary>
        /// The non-generic enumerator delegates to the typed one, so both apply the same filters.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
