/*
 * Bundles what a search needs: search preferences, output attributes, a client-side filter object
 * and the LDAP filter string.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IDirectorySearchConfig
    {
        ISearchPreferences SearchPreferences { get; }
        IOutputAttributes Attributes { get; }
        IClientSideFilter ClientFilter { get; }
        string LdapFilter { get; }
    }
}
