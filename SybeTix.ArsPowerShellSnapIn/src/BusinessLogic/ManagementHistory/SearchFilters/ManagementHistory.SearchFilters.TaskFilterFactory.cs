/*
 * Builds single task filters from the generic filter factory. A status is converted to its server
 * string and matched exactly on TaskStatus. An operation ID becomes a prefix match on TaskID.
 */
using SybeTixServer.Workflow;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    /// <summary>
    /// Creates and initializes Workflow.WorkflowObjectFilter instances for tasks.
    /// </summary>
    class TaskFilterFactory : ITaskFilterFactory
    {
        public TaskFilterFactory(IFilterFactory filterFactory, ITaskStatusConverter statusConverter)
        {
            this.filterFactory = filterFactory;
            this.statusConverter = statusConverter;
        }

        WorkflowObjectFilter ITaskFilterFactory.CreateTaskStatusFilter(TaskStatus status)
        {
            return filterFactory.CreatePropertyEqualityFilter(
                TaskPropertyNames.TaskStatus,
                statusConverter.ConvertToString(status));
        }

        WorkflowObjectFilter ITaskFilterFactory.CreateOperationFilter(string operationID)
        {
            // The dash keeps similar IDs apart: "7" gives prefix "7-", which matches "7-1" and
            // "7-12" but not "70-1". A null ID gives prefix "-".
            return filterFactory.CreatePropertyStartsWithFilter(TaskPropertyNames.TaskID, (operationID + "-"));
        }

        private readonly IFilterFactory filterFactory;
        private readonly ITaskStatusConverter statusConverter;
    }
}
