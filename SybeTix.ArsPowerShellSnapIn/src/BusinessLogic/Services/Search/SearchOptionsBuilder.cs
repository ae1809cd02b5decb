/*
 * Builds SearchOptions for one search from an optional explicit root and the user's search
 * preferences, choosing the root, scope, size limit and page size.
 */
using System.DirectoryServices;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public class SearchOptionsBuilder
    {
        readonly IDirectoryInfo _dirInfo;
        readonly ISearchPreferences _searchPreferences;

        public SearchOptionsBuilder(IDirectoryInfo dirInfo, ISearchPreferences searchPreferences)
        {
            _dirInfo = dirInfo;
            _searchPreferences = searchPreferences;
        }

        public SearchOptions GetSearchOptions(string searchRoot)
        {
            return new SearchOptions(GetSearchRoot(searchRoot), GetSearchScope(searchRoot), GetSizeLimit(), GetPageSize(), _searchPreferences.AttributeScopeQuery);
        }

        private string GetSearchRoot(string searchRoot)
        {
            // Picks the explicit root, else the first preferred root, else the directory's default
            // search context.
            return searchRoot ?? _searchPreferences.SearchRoot?.FirstOrDefault() ?? _dirInfo.DefaultSearchContext;
        }
        
        private SearchScope GetSearchScope(string searchRoot)
        {
            // An explicit root or an attribute-scoped query searches only the base object;
            // otherwise the preferred scope applies.
            return (searchRoot == null && _searchPreferences.AttributeScopeQuery == null) 
                ? _searchPreferences.SearchScope
                : SearchScope.Base;
        }
        
        private int GetSizeLimit()
        {
            var pageSize = GetPageSize();
            // Zero means no limit and stays zero; otherwise one page is added, e.g. SizeLimit 100
            // with PageSize 500 gives a page size of 100 and a limit of 200.
            return _searchPreferences.SizeLimit == 0 ? _searchPreferences.SizeLimit : _searchPreferences.SizeLimit + pageSize;
        }

        private int GetPageSize()
        {
            // A page never exceeds a nonzero size limit.
            if (_searchPreferences.SizeLimit == 0)
                return _searchPreferences.PageSize;
            var sizeLimit = _searchPreferences.SizeLimit;
            var pageSize = _searchPreferences.PageSize;
            if (pageSize > sizeLimit)
                pageSize = sizeLimit;
            return pageSize;
        }
    }
}
