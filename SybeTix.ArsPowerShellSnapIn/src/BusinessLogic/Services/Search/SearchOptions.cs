/*
 * Holds the per-call settings that ObjectSearcher.Search applies to the directory searcher: root
 * DN, scope, size limit, page size and attribute scope query attribute. All are fixed at
 * construction.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    using System.DirectoryServices;

    public class SearchOptions
    {
        public SearchOptions(
            string searchRoot,
            SearchScope searchScope,
            int sizeLimit,
            int pageSize,
            string asq)
        {
            // asq is the attribute name for an attribute scope query; AdAttributeScopeQuery passes
            // null when no such query is wanted.
            AttributeScopeQuery = asq;
            SearchRoot = searchRoot;
            SearchScope = searchScope;
            SizeLimit = sizeLimit;
            PageSize = pageSize;
        }

        public string AttributeScopeQuery { get; private set; }
        public string SearchRoot { get; private set; }
        public SearchScope SearchScope { get; private set; }
        public int SizeLimit { get; private set; }
        public int PageSize { get; private set; }
    }
}
