/*
 * Declares building IGroupFilters from parameters, then collapsing them into a single LdapFilter
 * through GetLdapFilter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IGroupFiltersBuilder
    {
        IGroupFilters CreateFilters(IParameterCollection parameters);
        LdapFilter GetLdapFilter(IGroupFilters filters);
    }
}
