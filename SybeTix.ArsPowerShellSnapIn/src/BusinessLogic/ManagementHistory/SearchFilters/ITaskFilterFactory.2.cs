/*
 * Creates a server workflow object filter for one task criterion: type, status or owning operation
 * ID.
 */
using SybeTixServer.Common.Services;
using TaskStatus = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks.TaskStatus;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface ITaskFilterFactory
    {
        WorkflowObjectFilter CreateTaskTypeFilter(TaskType type);

        WorkflowObjectFilter CreateTaskStatusFilter(TaskStatus status);

        WorkflowObjectFilter CreateOperationFilter(string operationID);
    }
}
