/*
 * Declares reading, through a searcher and page by page, the objects referenced by one attribute
 * of an object. SearchDirect and SearchAll are its two depth variants.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using System.Collections.Generic;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ
{
    public interface IAttributeScopeQuery
    {
        IEnumerable<IObjectCache> SearchDirect(IObjectSearcher searcher, string objectDN, string attributeName, int pageSize);
        IEnumerable<IObjectCache> SearchAll(IObjectSearcher searcher, string objectDN, string attributeName, int pageSize);
    }
}
