/*
 * Declares the same two-step pattern as the other filter builders: parameters become
 * IComputerFilters, which GetLdapFilter reduces to one LdapFilter.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IComputerFiltersBuilder
    {
        IComputerFilters CreateFilters(IParameterCollection parameters);
        LdapFilter GetLdapFilter(IComputerFilters filters);
    }
}
