/*
 * Declares two string-returning lookups over a set of search contexts. One finds a single object
 * for an identity, using both an LDAP filter and a predicate applied to each search result. The
 * other returns the first match of a filter.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface ILookupSearcher
    {
        string SearchForSingleObject(String identity, IEnumerable<String> contexts, String ldapFilter, Func<ISearchResult, Boolean> clientFilter);
        string SearchForFirstMatch(IEnumerable<String> contexts, String filter);
    }
}
