/*
 * Bundles the inputs of a directory search: ISearchPreferences, IOutputAttributes, an
 * IClientSideFilter, and the LDAP filter as a plain string rather than an LdapFilter object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IDirectorySearchConfig
    {
        ISearchPreferences SearchPreferences { get; }
        IOutputAttributes Attributes { get; }
        IClientSideFilter ClientFilter { get; }
        string LdapFilter { get; }
    }
}
