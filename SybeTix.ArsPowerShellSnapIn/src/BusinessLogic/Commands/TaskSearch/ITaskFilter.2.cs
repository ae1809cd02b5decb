/*
 * Matches tests one ITask at a time, and IsEmpty is a separate flag a caller can check before
 * filtering.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskFilter
    {
        bool Matches(ITask task);
        bool IsEmpty { get; }
    }
}
