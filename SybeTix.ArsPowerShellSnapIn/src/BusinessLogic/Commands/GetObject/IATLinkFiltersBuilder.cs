/*
 * Declares a two-step build: CreateFilters reads parameters into IATLinkFilters, then
 * GetLdapFilter reduces that set to one LdapFilter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using Parameters;

    public interface IATLinkFiltersBuilder
    {
        IATLinkFilters CreateFilters(IParameterCollection parameters);

        LdapFilter GetLdapFilter(IATLinkFilters filters);
    }
}
