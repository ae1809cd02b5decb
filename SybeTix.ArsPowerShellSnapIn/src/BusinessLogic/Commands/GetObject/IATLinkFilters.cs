/*
 * Groups six separate LdapFilter parts that IATLinkFiltersBuilder creates from parameters and then
 * turns into a single LdapFilter through GetLdapFilter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IATLinkFilters
    {
        LdapFilter SecurableObjectLdapFilter { get; }

        LdapFilter TrusteeLdapFilter { get; }

        LdapFilter AccessTemplateLdapFilter { get; }

        LdapFilter LinkEnabledLdapFilter { get; }

        LdapFilter LinkFlagsLdapFilter { get; }

        LdapFilter SynchronizedWithADLdapFilter { get; }
    }
}
