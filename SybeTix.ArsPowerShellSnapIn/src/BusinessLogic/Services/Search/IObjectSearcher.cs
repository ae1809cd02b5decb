/*
 * Declares a search run from SearchOptions with an additional LDAP filter, yielding an object
 * sequence.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface IObjectSearcher
    {
        IObjectSequence Search(SearchOptions options, LdapFilter additionalFilter);
    }
}
