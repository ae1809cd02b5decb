/*
 * Runs one directory search per call and wraps the results as object caches filtered on the client
 * side. The constructor evaluates the base LDAP filter to a string once. Each Search binds to the
 * search root, applies scope, limits, the ASQ attribute and the stored security mask and tombstone
 * preferences, then ANDs the caller's extra filter with the stored one. objectClass and the output
 * attributes are requested for loading.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    using System.Linq;
    using Filtering;

    public class ObjectSearcher : IObjectSearcher
    {
        private readonly IEnvironment _environment;
        private readonly ISearchPreferences _searchPreferences;
        private readonly IOutputAttributes _outputAttributes;
        private readonly IDefaultSettings _defaultSettings;
        private readonly IClientSideFilter _clientFilter;
        private readonly string _ldapFilter;

        public ObjectSearcher(IEnvironment environment, ISearchPreferences searchPreferences, IOutputAttributes outputAttributes, IClientSideFilter clientFilter, LdapFilter ldapFilter)
        {
            _environment = environment;
            _searchPreferences = searchPreferences;
            _outputAttributes = outputAttributes;
            _defaultSettings = environment.DefaultSettings;
            _clientFilter = clientFilter;
            // Evaluating the filter once here lets every later search reuse the stored string
            // instead of rebuilding it.
            _ldapFilter = ldapFilter.Evaluate();
        }

        public IObjectSequence Search(SearchOptions options, LdapFilter additionalFilter)
        {
            using (var baseObject = _environment.Directory.FastBindToObject(options.SearchRoot))
            using (var searcher = baseObject.GetSearcher())
            {
                searcher.SearchScope = options.SearchScope;
                searcher.SizeLimit = options.SizeLimit;
                searcher.PageSize = options.PageSize;
                searcher.AttributeScopeQuery = options.AttributeScopeQuery;

                searcher.SecurityMasks = _searchPreferences.SecurityMask;
                searcher.Tombstone = _searchPreferences.Tombstone;

                var ldapFilter = LdapFilter.And(additionalFilter, LdapFilter.String(_ldapFilter));
                searcher.Filter = ldapFilter.Evaluate();
                
                searcher.AddAttributeToLoad("objectClass");
                searcher.AddAttributeRangeToLoad(_outputAttributes.IncludeAttributes.ToArray());

                // For any scope other than Base, the default exclusion list is removed after
                // objectClass and the output attributes have been added.
                if (options.SearchScope != System.DirectoryServices.SearchScope.Base)
                {
                    searcher.RemoveAttributeRangeToLoad(_defaultSettings.ExcludeAttributesIfNonBaseSearch.ToArray());
                }

                // FindAll runs before the using blocks dispose the searcher and bound object. The
                // result set is handed to the returned collection, which callers such as the scope
                // query classes dispose with using.
                var searchResults = searcher.FindAll();
                return _CreateObjectCollection(_environment.ObjectCacheBuilder, _clientFilter, searchResults);
            }
        }

        private static IObjectSequence _CreateObjectCollection(
            IObjectCacheBuilder cacheBuilder,
            IClientSideFilter matcher,
            DirectoryAccess.ISearchResultCollection searchResults)
        {
            var objects = new ObjectCacheCollection(cacheBuilder, searchResults);
            return new FilteredObjectCacheCollection(matcher, objects);
        }
    }
}
