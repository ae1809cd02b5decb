/*
 * Declares translating IMembershipPreferences into the matching IMembershipFilters.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IMembershipFiltersBuilder
    {
        IMembershipFilters CreateMembershipFilters(IMembershipPreferences preferences);
    }
}
