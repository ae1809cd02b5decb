/*
 * Lists the states an operation's Status can take, with Unknown as its own member.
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
