using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    /// <summary>
    /// Matches tests one task, and IsEmpty lets callers skip filtering when no criteria are set.
    /// </summary>
    public interface ITaskFilter
    {
        bool Matches(ITask task);

        /// <summary>
        /// Gets a value indicating whether the filter criteria are empty.
        /// </summary>
        bool IsEmpty { get; }
    }
}
