/*
 * Declares running the action described by an ITaskActionConfig and returning an ITask from
 * ManagementHistory.Tasks.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

    public interface ITaskActionRunner
    {
        ITask ExecuteAction(ITaskActionConfig config);
    }
}
