/*
 * SearchForSingleObject takes an identity, several search contexts, an LDAP filter and a
 * client-side predicate over ISearchResult. SearchForFirstMatch takes only contexts and a filter.
 * Both return a string.
 */
using System;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface ILookupSearcher
    {
        string SearchForSingleObject(
            string identity, 
            IEnumerable<string> contexts, 
            string ldapFilter, 
            Func<ISearchResult, bool> clientFilter);

        string SearchForFirstMatch(IEnumerable<string> contexts, string filter);
    }
}
