/*
 * Filter that accepts every task and reports itself as empty; TaskFilterBuilder returns it when no
 * task types were given.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class EmptyTaskFilter : ITaskFilter
    {
        public bool Matches(ITask task)
        {
            return true;
        }

        public bool IsEmpty { get { return true; }}
    }
}
