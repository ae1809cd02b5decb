/*
 * Task statuses, distinguishing plain completion from approved and rejected completion, plus
 * Unknown.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public enum TaskStatus
    {
        Pending,
        Canceled,
        Completed,
        CompletedApproved,
        CompletedRejected,
        Reviewed,
        Unknown
    }
}
