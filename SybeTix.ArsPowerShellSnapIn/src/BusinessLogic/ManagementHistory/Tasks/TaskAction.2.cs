/*
 * Actions that can be taken on a task: approve or reject.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public enum TaskAction
    {
        Approve,
        Reject
    }
}
