/*
 * Matches tasks whose Type is one of a given list of task types, and compares equal to another
 * TaskFilter holding the same types in the same order.
 */
using System.Linq;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskFilter : ITaskFilter
    {
        readonly IEnumerable<TaskType> expectedTypes;

        public TaskFilter(IEnumerable<TaskType> expectedTypes)
        {
           this.expectedTypes = expectedTypes;
        }

        bool ITaskFilter.Matches(ITask task)
        {
            // Contains walks the stored enumerable for every task checked. An empty type list
            // matches nothing, unlike EmptyTaskFilter, which matches everything.
            return expectedTypes.Contains(task.Type);
        }

        public bool IsEmpty { get { return false; }}

        public override bool Equals(object obj)
        {
            var filter = obj as TaskFilter;
            return filter != null && Equals(filter);
        }

        public bool Equals(TaskFilter filter)
        {
            // SequenceEqual depends on order and duplicates: types {A, B} and {B, A} do not
            // compare equal.
            return expectedTypes.SequenceEqual(filter.expectedTypes);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
