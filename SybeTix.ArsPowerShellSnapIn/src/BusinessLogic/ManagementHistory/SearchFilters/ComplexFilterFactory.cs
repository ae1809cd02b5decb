/*
 * Builds the compound search filters for management-history queries over operations and tasks.
 * Most methods map each element of a criterion list to a single-value filter, from the generic,
 * operation or task filter factory, and pass the sequence to the aggregator, so alternatives
 * within one criterion are ORed. Attribute constraints are ANDed instead. A null list passes null
 * through, which FilterAggregator turns into a null result meaning "no constraint". The three "me"
 * methods compare against the current client session's SID and negate through the aggregator when
 * the flag is false.
 */
using System.Collections.Generic;
using System.Linq;

using SybeTixServer.Workflow;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    /// <summary>
    /// Creates and initializes Workflow.WorkflowObjectFilter instances.
    /// </summary>
    public class ComplexFilterFactory : IComplexFilterFactory
    {
        /// <summary>
        /// Only stores the collaborators; the client session is not read here but each time a "me"
        /// filter is built.
        /// </summary>
        public ComplexFilterFactory(IFilterFactory filterFactory,
            IFilterAggregator aggregator, IOperationFilterFactory operationFilterFactory,
            ITaskFilterFactory taskFilterFactory,
            IAttributeConstraintFilterFactory constraintFilterFactory,
            IServiceConfiguration serviceConfiguration)
        {
            this.filterFactory = filterFactory;
            this.aggregator = aggregator;
            this.operationFilterFactory = operationFilterFactory;
            this.taskFilterFactory = taskFilterFactory;
            this.constraintFilterFactory = constraintFilterFactory;
            this.serviceConfiguration = serviceConfiguration;
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationsFilter(IEnumerable<string> operationIDs)
        {
            // Select is deferred, so the per-ID factory calls run only when the aggregator
            // enumerates the sequence. Example: IDs "a" and "b" give OperationID = "a" OR
            // OperationID = "b"; with FilterAggregator a single ID gives just its own equality
            // filter, not a one-element composite.
            IEnumerable<WorkflowObjectFilter> filters = (operationIDs == null) ? null :
                operationIDs.Select(id => filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.OperationID, id));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationTypesFilter(
            IEnumerable<OperationType> operationTypes)
        {
            // The operation filter factory converts each enum value to its server string before
            // comparing.
            IEnumerable<WorkflowObjectFilter> filters = (operationTypes == null) ? null :
                operationTypes.Select(type => operationFilterFactory.CreateOperationTypeFilter(type));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationStatusesFilter(
            IEnumerable<OperationStatus> operationStatuses)
        {
            IEnumerable<WorkflowObjectFilter> filters = (operationStatuses == null) ? null :
                operationStatuses.Select(status => operationFilterFactory.CreateOperationStatusFilter(status));
            return aggregator.Or(filters);
        }

        /// <summary>
        /// Both bounds are inclusive, and a missing bound leaves that side open. A null interval,
        /// or one with neither bound set, returns null, so the date criterion is skipped.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateDateIntervalFilter(IDateInterval interval, string propertyName)
        {
            if (interval == null)
                return null;

            // Both bounds set: Begin on the 1st and End on the 31st give property >= Begin AND
            // property <= End, and both days match.
            if (interval.Begin != null && interval.End != null)
            {
                return aggregator.And(new WorkflowObjectFilter[] {
                    filterFactory.CreatePropertyGreaterOrEqualFilter(propertyName, interval.Begin.Value),
                    filterFactory.CreatePropertyLessOrEqualFilter(propertyName, interval.End.Value) });
            }

            if (interval.Begin != null)
                return filterFactory.CreatePropertyGreaterOrEqualFilter(propertyName, interval.Begin.Value);

            if (interval.End != null)
                return filterFactory.CreatePropertyLessOrEqualFilter(propertyName, interval.End.Value);

            return null;
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationInitiatedByFilter(IEnumerable<SidOrGuid> initiators)
        {
            // An initiator with neither GUID nor SID yields a null filter, which FilterAggregator
            // drops from the Or.
            IEnumerable<WorkflowObjectFilter> filters = (initiators == null) ? null :
                initiators.Select(initiator => operationFilterFactory.CreateInitiatedByFilter(initiator));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationTargetObjectFilter(IEnumerable<GuidOrDN> targets)
        {
            IEnumerable<WorkflowObjectFilter> filters = (targets == null) ? null :
                targets.Select(target => operationFilterFactory.CreateTargetObjectFilter(target));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.
            CreateOperationParentContainerDNFilter(IEnumerable<string> parentContainers)
        {
            // Suffix match on TargetDN. For example, target "CN=u1,OU=Sales,DC=corp" matches
            // parent "OU=Sales,DC=corp", and so does the container's own DN.
            IEnumerable<WorkflowObjectFilter> filters = (parentContainers == null) ? null :
                parentContainers.Select(parent => filterFactory.CreatePropertyEndsWithFilter(
                    OperationPropertyNames.TargetDN, parent));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationTargetClassFilter(
            IEnumerable<string> objectClasses)
        {
            IEnumerable<WorkflowObjectFilter> filters = (objectClasses == null) ? null :
                objectClasses.Select(objectClass => filterFactory.CreatePropertyEqualityFilter(
                    OperationPropertyNames.TargetClass, objectClass));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationChangedAttributesFilter(
            IEnumerable<string> attributes)
        {
            // One presence filter per attribute name, ORed, so an operation matches if any listed
            // attribute is present on it.
            IEnumerable<WorkflowObjectFilter> filters = (attributes == null) ? null :
                attributes.Select(attr => filterFactory.CreateAttributePresentFilter(attr));
            return aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.
            CreateOperationAttributeConstraintsFilter(IEnumerable<IAttributeValueConstraint> constraints)
        {
            // Unlike the other lists, constraints are ANDed, so every constraint must hold for an
            // operation to match.
            IEnumerable<WorkflowObjectFilter> filters = (constraints == null) ? null :
                constraints.Select(constraint => constraintFilterFactory.CreateFilter(constraint));
            return aggregator.And(filters);
        }

        /// <summary>
        /// The three-state flag: null adds no constraint, true keeps only operations whose
        /// initiator SID equals the client's SID, and false wraps that test in Not.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateOperationInitiatedByMeFilter(bool? initiatedByMe)
        {
            if (initiatedByMe == null)
                return null;

            // The client SID's string form is read from the session on each call, so it reflects
            // whoever is connected at that moment.
            WorkflowObjectFilter filter = filterFactory.CreatePropertyEqualityFilter(
                OperationPropertyNames.InitiatorSid, serviceConfiguration.ClientSession.ClientSid.ToString());

            return initiatedByMe.Value ? filter : aggregator.Not(filter);
        }

        public WorkflowObjectFilter CreateTaskIDFilter(IEnumerable<string> taskIDs)
        {
            // Exact equality on TaskID, ORed across the given IDs.
            IEnumerable<WorkflowObjectFilter> filters = (taskIDs == null) ? null :
                taskIDs.Select(id => filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.TaskID, id));
            return aggregator.Or(filters);
        }

        public WorkflowObjectFilter CreateTaskStatusFilter(IEnumerable<TaskStatus> statuses)
        {
            IEnumerable<WorkflowObjectFilter> filters = (statuses == null) ? null :
                statuses.Select(status => taskFilterFactory.CreateTaskStatusFilter(status));
            return aggregator.Or(filters);
        }

        public WorkflowObjectFilter CreateTaskApproverFilter(IEnumerable<System.Security.Principal.SecurityIdentifier> approvers)
        {
            // SecurityIdentifier.ToString gives the "S-1-..." string form, which is compared
            // against the ApproverSid property.
            IEnumerable<WorkflowObjectFilter> filters = (approvers == null) ? null :
                approvers.Select(approver => filterFactory.CreatePropertyEqualityFilter(
                    TaskPropertyNames.ApproverSid, approver.ToString()));
            return aggregator.Or(filters);
        }

        /// <summary>
        /// Same three-state pattern as the initiated-by-me filter, but tested against ApproverSid.
        /// </summary>
        public WorkflowObjectFilter CreateTaskApproverIsMeFilter(bool? approverIsMe)
        {
            if (approverIsMe == null)
                return null;

            WorkflowObjectFilter filter = filterFactory.CreatePropertyEqualityFilter(
                TaskPropertyNames.ApproverSid, serviceConfiguration.ClientSession.ClientSid.ToString());

            return approverIsMe.Value ? filter : aggregator.Not(filter);
        }

        public WorkflowObjectFilter CreateTaskCompletedByFilter(
            IEnumerable<System.Security.Principal.SecurityIdentifier> completedBy)
        {
            // Completed-by SIDs are compared in string form against the CompletedBy property,
            // ORed.
            IEnumerable<WorkflowObjectFilter> filters = (completedBy == null) ? null :
                completedBy.Select(sid => filterFactory.CreatePropertyEqualityFilter(
                    TaskPropertyNames.CompletedBy, sid.ToString()));
            return aggregator.Or(filters);
        }

        /// <summary>
        /// Null means no constraint; false negates the match on the client's SID in CompletedBy.
        /// </summary>
        public WorkflowObjectFilter CreateTaskCompletedByMeFilter(bool? completedByMe)
        {
            if (completedByMe == null)
                return null;

            WorkflowObjectFilter filter = filterFactory.CreatePropertyEqualityFilter(
                TaskPropertyNames.CompletedBy, serviceConfiguration.ClientSession.ClientSid.ToString());

            return completedByMe.Value ? filter : aggregator.Not(filter);
        }

        WorkflowObjectFilter IComplexFilterFactory.
            CreateTaskOperationIDFilter(IEnumerable<string> operations)
        {
            // The task filter factory turns each operation ID into a task-ID prefix match, so any
            // listed operation's tasks qualify.
            IEnumerable<WorkflowObjectFilter> filters = (operations == null) ? null :
                operations.Select(id => taskFilterFactory.CreateOperationFilter(id));
            return aggregator.Or(filters);
        }

        private readonly IFilterFactory filterFactory;
        private readonly IFilterAggregator aggregator;
        private readonly IOperationFilterFactory operationFilterFactory;
        private readonly ITaskFilterFactory taskFilterFactory;
        private readonly IAttributeConstraintFilterFactory constraintFilterFactory;
        /// <summary>
        /// Consulted only by the three "me" filters, to get the client session's SID.
        /// </summary>
        private readonly IServiceConfiguration serviceConfiguration;
    }
}
