/*
 * Creates attribute caches three ways: empty, from a directory search result, or from a
 * name-to-value dictionary of attributes.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.ObjectCache
{
    public interface IAttributeCacheFactory
    {
        IAttributeCache CreateEmpty();

        IAttributeCache CreateFromSearchResult(ISearchResult searchResult);

        IAttributeCache CreateFromMap(IDictionary<string, object> attributes);
    }
}
