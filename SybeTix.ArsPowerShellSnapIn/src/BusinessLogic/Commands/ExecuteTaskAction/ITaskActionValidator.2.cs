/*
 * Declares checking a TaskAction against an ITask; being void, it can report failure only through
 * exceptions or side effects.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

    public interface ITaskActionValidator
    {
        void Validate(ITask task, TaskAction action);
    }
}
