/*
 * Declares the entry point that hands out the membership filter factory.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public interface ICustomFiltersFactory
    {
        IMembershipFilterFactory GetMembershipFilters();
    }
}
