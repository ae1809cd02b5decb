/*
 * Declares single-value WorkflowObjectFilter builders for operations. They select by type, by
 * status, by initiator given as SidOrGuid, and by target object given as GuidOrDN.
 */
using SybeTixServer.Workflow;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IOperationFilterFactory
    {
        WorkflowObjectFilter CreateOperationTypeFilter(OperationType operationType);
        WorkflowObjectFilter CreateOperationStatusFilter(OperationStatus operationStatus);
        WorkflowObjectFilter CreateInitiatedByFilter(SidOrGuid initiatedBy);
        WorkflowObjectFilter CreateTargetObjectFilter(GuidOrDN targetObject);
    }
}
