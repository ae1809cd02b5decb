/*
 * Declares single-value WorkflowObjectFilter builders for tasks: one selects by TaskStatus, the
 * other by the ID of an operation.
 */
using SybeTixServer.Workflow;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface ITaskFilterFactory
    {
        WorkflowObjectFilter CreateTaskStatusFilter(TaskStatus status);
        WorkflowObjectFilter CreateOperationFilter(string operationID);
    }
}
