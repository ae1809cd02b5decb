/*
 * Builds single-value task filters on top of IFilterFactory. Task types and statuses go through
 * their converters to the stored strings, and operation membership is expressed as a prefix match
 * on the task ID.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTixServer.Common.Services;
using TaskStatus = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks.TaskStatus;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    internal class TaskFilterFactory : ITaskFilterFactory
    {
        private readonly IFilterFactory filterFactory;
        private readonly ITaskStatusConverter statusConverter;
        private readonly ITaskTypeConverter typeConverter;

        public TaskFilterFactory(IFilterFactory filterFactory,
                                 ITaskStatusConverter statusConverter, ITaskTypeConverter typeConverter)
        {
            this.filterFactory = filterFactory;
            this.statusConverter = statusConverter;
            this.typeConverter = typeConverter;
        }

        public WorkflowObjectFilter CreateTaskTypeFilter(TaskType type)
        {
            return filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.TaskType,
                typeConverter.ConvertToString(type));
        }

        WorkflowObjectFilter ITaskFilterFactory.CreateTaskStatusFilter(TaskStatus status)
        {
            return filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.TaskStatus,
                statusConverter.ConvertToString(status));
        }

        WorkflowObjectFilter ITaskFilterFactory.CreateOperationFilter(string operationID)
        {
            // Task ID is a composite value that contains the operation ID as a prefix
            return filterFactory.CreatePropertyStartsWithFilter(TaskPropertyNames.TaskID, operationID + "-");
        }
    }
}
