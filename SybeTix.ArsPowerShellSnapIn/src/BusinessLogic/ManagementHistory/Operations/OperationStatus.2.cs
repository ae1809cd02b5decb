/*
 * Statuses a recorded operation can have, from Canceled through Pending, plus Unknown.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public enum OperationStatus
    {
        Canceled,
        Completed,
        Denied,
        InProgress,
        Failed,
        Pending,
        Unknown
    }
}
