/*
 * Lists task states; completion comes as plain, approved or rejected, and Reviewed and Unknown are
 * also listed.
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
