/*
 * Gives access to the factory of group-membership LDAP filters.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ICustomFiltersFactory
    {
        IMembershipFilterFactory GetMembershipFilters();
    }
}
