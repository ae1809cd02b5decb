/*
 * Runs a task search from a config and returns a task sequence.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearcher
    {
        ITaskSequence Execute(ITaskSearchConfig config);
    }
}
