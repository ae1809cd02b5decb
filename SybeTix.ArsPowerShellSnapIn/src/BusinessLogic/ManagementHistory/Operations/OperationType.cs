/*
 * Lists the kinds an operation's Type can take, from Create through InitiateReview, with Unknown
 * as its own member.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public enum OperationType
    {
        Create,
        Delete,
        Copy,
        Modify,
        GroupMembershipChange,
        Move,
        Rename,
        Deprovision,
        UndoDeprovision,
        InitiateReview,
        Unknown
    }
}
