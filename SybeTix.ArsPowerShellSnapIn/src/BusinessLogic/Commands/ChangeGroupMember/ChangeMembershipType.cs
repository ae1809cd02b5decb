/*
 * Selects whether a membership change adds or removes, with Add as the zero default.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ChangeGroupMember
{
    public enum ChangeMembershipType
    {
        Add = 0,
        Remove = 1
    }
}
