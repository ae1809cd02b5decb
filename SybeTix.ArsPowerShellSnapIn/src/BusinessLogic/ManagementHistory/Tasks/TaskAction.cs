/*
 * Lists the two actions on a task: Approve and Reject.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public enum TaskAction
    {
        Approve,
        Reject
    }
}
