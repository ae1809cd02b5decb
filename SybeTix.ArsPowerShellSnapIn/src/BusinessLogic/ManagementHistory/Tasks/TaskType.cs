/*
 * Lists task kinds: Approval, GroupMembershipReview, ScheduledLink or Unknown.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public enum TaskType
    {
        Approval,
        GroupMembershipReview,
        ScheduledLink,
        Unknown
    }
}
