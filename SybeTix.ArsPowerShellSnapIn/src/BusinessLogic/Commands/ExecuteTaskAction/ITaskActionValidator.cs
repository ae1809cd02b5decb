/*
 * Checks an action against a task; it returns void, so a failure can only be signalled by throwing
 * or by side effects.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionValidator
    {
        void Validate(ITask task,
                      TaskAction action);
    }
}
