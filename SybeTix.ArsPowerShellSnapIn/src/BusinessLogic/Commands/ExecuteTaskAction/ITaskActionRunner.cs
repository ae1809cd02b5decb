/*
 * Runs the action described by a config and returns an ITask.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionRunner
    {
        ITask ExecuteAction(ITaskActionConfig config);
    }
}
