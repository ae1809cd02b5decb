/*
 * Maps a task to its TaskUI object.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskUIBuilder
    {
        TaskUI CreateTaskUI(ITask task);
    }
}
