/*
 * Turns membership preferences, the group and member lists to match or exclude, into membership
 * filters.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IMembershipFiltersBuilder
    {
        IMembershipFilters CreateMembershipFilters(IMembershipPreferences preferences);
    }
}
