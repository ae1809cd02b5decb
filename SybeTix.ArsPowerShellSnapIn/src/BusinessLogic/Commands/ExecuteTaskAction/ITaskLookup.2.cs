/*
 * Declares two ways to fetch an ITask: by an ITaskIdentity or by a task ID string.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface ITaskLookup
    {
        ITask GetTask(ITaskIdentity task);
        ITask GetTask(string taskID);
    }
}
