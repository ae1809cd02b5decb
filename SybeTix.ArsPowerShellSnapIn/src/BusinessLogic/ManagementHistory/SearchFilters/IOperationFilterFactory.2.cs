/*
 * Creates a server workflow object filter for one operation criterion: type, status, initiator or
 * target object.
 */
using SybeTixServer.Common.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IOperationFilterFactory
    {
        WorkflowObjectFilter CreateOperationTypeFilter(OperationType operationType);

        WorkflowObjectFilter CreateOperationStatusFilter(OperationStatus operationStatus);

        /// <summary>
        /// Initiators are identified by SidOrGuid and targets by GuidOrDN.
        /// </summary>
        WorkflowObjectFilter CreateInitiatedByFilter(SidOrGuid initiatedBy);

        WorkflowObjectFilter CreateTargetObjectFilter(GuidOrDN targetObject);
    }
}
