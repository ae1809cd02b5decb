/*
 * Builds one server workflow object filter per search criterion, each from a set of values or a
 * single option. Operation criteria cover IDs, types, statuses, initiators, target objects, parent
 * containers, target classes, changed attributes and attribute constraints; task criteria cover
 * task and workflow IDs, types, statuses, approvers, completers and the owning operation. The date
 * range filter takes a property name, so one method serves any date property.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SybeTixServer.Common.Services;
using TaskStatus = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks.TaskStatus;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IComplexFilterFactory
    {
        WorkflowObjectFilter CreateOperationsFilter(IEnumerable<string> operationIDs);

        WorkflowObjectFilter CreateOperationTypesFilter(IEnumerable<OperationType> operationTypes);

        WorkflowObjectFilter CreateOperationStatusesFilter(IEnumerable<OperationStatus> operationStatuses);

        WorkflowObjectFilter CreateDateIntervalFilter(IDateInterval interval, string propertyName);

        WorkflowObjectFilter CreateOperationInitiatedByFilter(IEnumerable<SidOrGuid> initiatedBy);

        WorkflowObjectFilter CreateOperationTargetObjectFilter(IEnumerable<GuidOrDN> targetObjects);

        WorkflowObjectFilter CreateOperationParentContainerDNFilter(IEnumerable<string> parentContainers);

        WorkflowObjectFilter CreateOperationTargetClassFilter(IEnumerable<string> objectClasses);

        WorkflowObjectFilter CreateOperationChangedAttributesFilter(IEnumerable<string> attributes);

        WorkflowObjectFilter CreateOperationAttributeConstraintsFilter(IEnumerable<IAttributeValueConstraint> constraints);

        /// <summary>
        /// Takes a nullable bool, so the criterion has three states: true, false or null.
        /// </summary>
        WorkflowObjectFilter CreateOperationInitiatedByMeFilter(bool? initiatedByMe);

        WorkflowObjectFilter CreateTaskIDFilter(IEnumerable<string> taskIDs);

        WorkflowObjectFilter CreateWorkflowTaskIDFilter(IEnumerable<string> taskIDs);

        WorkflowObjectFilter CreateWorkflowDefinitionIDFilter(IEnumerable<string> IDs);

        WorkflowObjectFilter CreateTaskTypeFilter(IEnumerable<TaskType> types);

        WorkflowObjectFilter CreateTaskStatusFilter(IEnumerable<TaskStatus> statuses);

        /// <summary>
        /// Approvers and completers are matched by SID, unlike initiators, which take SidOrGuid.
        /// </summary>
        WorkflowObjectFilter CreateTaskApproverFilter(IEnumerable<SecurityIdentifier> approvers);

        WorkflowObjectFilter CreateTaskApproverIsMeFilter(bool? approverIsMe);

        WorkflowObjectFilter CreateTaskCompletedByFilter(IEnumerable<SecurityIdentifier> completedBy);

        WorkflowObjectFilter CreateTaskCompletedByMeFilter(bool? completedByMe);

        WorkflowObjectFilter CreateTaskOperationIDFilter(IEnumerable<string> operationID);
    }
}
