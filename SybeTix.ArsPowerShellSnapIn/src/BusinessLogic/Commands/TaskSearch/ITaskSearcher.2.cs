/*
 * Runs a search for the given ITaskSearchConfig and returns the results as an ITaskSequence.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearcher
    {
        ITaskSequence Execute(ITaskSearchConfig config);
    }
}
