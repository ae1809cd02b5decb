/*
 * Kinds of workflow task, such as approval, membership review and notification, plus Unknown.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public enum TaskType
    {
        Approval,
        GroupMembershipReview,
        Notification,
        ScheduledLink,
        Workflow,
        Unknown
    }
}
