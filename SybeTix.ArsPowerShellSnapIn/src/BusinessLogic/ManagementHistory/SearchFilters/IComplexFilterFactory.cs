/*
 * Declares the builders that turn each search criterion into one WorkflowObjectFilter. The first
 * group serves operation searches and the second serves task searches. Most take a collection, so
 * one criterion can carry several values; the me-flags take a nullable bool. The single-value
 * builders live in IOperationFilterFactory and ITaskFilterFactory, and the And, Or and Not
 * combinators live in IFilterAggregator.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SybeTixServer.Workflow;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IComplexFilterFactory
    {
        // Operation search filters
        WorkflowObjectFilter CreateOperationsFilter(IEnumerable<string> operationIDs);
        WorkflowObjectFilter CreateOperationTypesFilter(IEnumerable<OperationType> operationTypes);
        WorkflowObjectFilter CreateOperationStatusesFilter(IEnumerable<OperationStatus> operationStatuses);
        /// <summary>
        /// Unlike its neighbours, this takes the name of the property to compare, so one method
        /// serves any date property; either bound of the interval may be null.
        /// </summary>
        WorkflowObjectFilter CreateDateIntervalFilter(IDateInterval interval, string propertyName);
        WorkflowObjectFilter CreateOperationInitiatedByFilter(IEnumerable<SidOrGuid> initiatedBy);
        WorkflowObjectFilter CreateOperationTargetObjectFilter(IEnumerable<GuidOrDN> targetObjects);
        WorkflowObjectFilter CreateOperationParentContainerDNFilter(IEnumerable<string> parentContainers);
        WorkflowObjectFilter CreateOperationTargetClassFilter(IEnumerable<string> objectClasses);
        WorkflowObjectFilter CreateOperationChangedAttributesFilter(IEnumerable<string> attributes);
        /// <summary>
        /// Takes constraints such as those from IAttributeValueConstraintListBuilder, each pairing
        /// an attribute name and value with a comparison type.
        /// </summary>
        WorkflowObjectFilter CreateOperationAttributeConstraintsFilter(IEnumerable<IAttributeValueConstraint> constraints);
        WorkflowObjectFilter CreateOperationInitiatedByMeFilter(bool? initiatedByMe);

        // Task search filters
        WorkflowObjectFilter CreateTaskIDFilter(IEnumerable<string> taskIDs);
        WorkflowObjectFilter CreateTaskStatusFilter(IEnumerable<TaskStatus> statuses);
        /// <summary>
        /// The approver and completed-by filters take plain SecurityIdentifier values, not the
        /// SidOrGuid used for operation initiators.
        /// </summary>
        WorkflowObjectFilter CreateTaskApproverFilter(IEnumerable<SecurityIdentifier> approvers);
        WorkflowObjectFilter CreateTaskApproverIsMeFilter(bool? approverIsMe);
        WorkflowObjectFilter CreateTaskCompletedByFilter(IEnumerable<SecurityIdentifier> completedBy);
        WorkflowObjectFilter CreateTaskCompletedByMeFilter(bool? completedByMe);
        WorkflowObjectFilter CreateTaskOperationIDFilter(IEnumerable<string> operationID);
    }
}
