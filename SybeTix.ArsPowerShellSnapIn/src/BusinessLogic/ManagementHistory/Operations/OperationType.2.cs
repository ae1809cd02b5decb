/*
 * Kinds of recorded operation, covering object lifecycle, copy, modify, membership change, move,
 * rename and deprovisioning, plus Unknown.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public enum OperationType
    {
        Create,
        Delete,
        Undelete,
        Copy,
        Modify,
        GroupMembershipChange,
        Move,
        Rename,
        Deprovision,
        UndoDeprovision,
        Unknown
    }
}
