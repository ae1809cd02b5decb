/*
 * Finds a task either by identity object or by raw ID string; both overloads return an ITask.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskLookup
    {
        ITask GetTask(ITaskIdentity task);
        ITask GetTask(string taskID);
    }
}
