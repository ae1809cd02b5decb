/*
 * Holds the single computer-role LdapFilter that IComputerFiltersBuilder produces.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IComputerFilters
    {
        LdapFilter ComputerRoleLdapFilter { get; }
    }
}
