/*
 * Converts one ITask into a TaskUI object from the UI namespace, one task per call.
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
