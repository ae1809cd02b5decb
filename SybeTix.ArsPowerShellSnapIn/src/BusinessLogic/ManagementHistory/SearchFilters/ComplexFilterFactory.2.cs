/*
 * Turns the search criteria for the management-history cmdlets into WorkflowObjectFilter trees for
 * operations, tasks and workflows. Each method maps one criterion to a leaf filter per value,
 * using the generic property filters, the operation and task filter factories or the
 * attribute-constraint factory. It then joins the leaves through the aggregator, with Or for value
 * lists and And for attribute constraints and date ranges. A null result means "no constraint", so
 * callers can pass every criterion and combine the results without checking which ones were given.
 * The only shared state is the injected factories and the service configuration, whose client SID
 * the "by me" filters use.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTixServer.Common.Services;
using TaskStatus = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks.TaskStatus;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public class ComplexFilterFactory : IComplexFilterFactory
    {
        private readonly IFilterFactory filterFactory;
        private readonly IFilterAggregator aggregator;
        private readonly IOperationFilterFactory operationFilterFactory;
        private readonly ITaskFilterFactory taskFilterFactory;
        private readonly IAttributeConstraintFilterFactory constraintFilterFactory;
        private readonly IServiceConfiguration serviceConfiguration;

        public ComplexFilterFactory(IFilterFactory filterFactory, IFilterAggregator aggregator, IOperationFilterFactory operationFilterFactory,
            ITaskFilterFactory taskFilterFactory, IAttributeConstraintFilterFactory constraintFilterFactory, IServiceConfiguration serviceConfiguration)
        {
            this.filterFactory = filterFactory;
            this.aggregator = aggregator;
            this.operationFilterFactory = operationFilterFactory;
            this.taskFilterFactory = taskFilterFactory;
            this.constraintFilterFactory = constraintFilterFactory;
            this.serviceConfiguration = serviceConfiguration;
        }

        /// <summary>
        /// A null list turns into a null sequence through ?. and the aggregator returns null for
        /// it. An empty list also gives null, one ID gives its equality filter unwrapped, and two
        /// or more give an Or composite.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateOperationsFilter(IEnumerable<string> operationIDs)
        {
            // Select is deferred, and the aggregator enumerates the sequence more than once (Count
            // and then ElementAt or ToArray), so this lambda runs again for each pass and must
            // stay free of side effects.
            var filters = operationIDs?.Select(id =>
                this.filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.OperationID, id));

            return this.aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationTypesFilter(IEnumerable<OperationType> operationTypes)
        {
            var filters = operationTypes?.Select(type => this.operationFilterFactory.CreateOperationTypeFilter(type));
            return this.aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationStatusesFilter(IEnumerable<OperationStatus> operationStatuses)
        {
            var filters = operationStatuses?.Select(status => this.operationFilterFactory.CreateOperationStatusFilter(status));
            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// Builds an inclusive range on the named property, with bounds compared by
        /// greater-or-equal and less-or-equal. A null interval or one with no bounds returns null,
        /// so it adds no constraint.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateDateIntervalFilter(IDateInterval interval, string propertyName)
        {
            if (interval == null)
                return null;

            // With both bounds the two comparisons are joined by And. Because both leaves are
            // non-null, the aggregator always builds a two-part composite here.
            if (interval.Begin != null && interval.End != null)
            {
                return this.aggregator.And(new[] {
                    this.filterFactory.CreatePropertyGreaterOrEqualFilter(propertyName, interval.Begin.Value),
                    this.filterFactory.CreatePropertyLessOrEqualFilter(propertyName, interval.End.Value) });
            }

            // A lone Begin gives an open-ended range, for example "on or after Begin" with no
            // upper limit.
            if (interval.Begin != null)
                return this.filterFactory.CreatePropertyGreaterOrEqualFilter(propertyName, interval.Begin.Value);

            if (interval.End != null)
                return this.filterFactory.CreatePropertyLessOrEqualFilter(propertyName, interval.End.Value);

            return null;
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationInitiatedByFilter(IEnumerable<SidOrGuid> initiators)
        {
            var filters = initiators?.Select(initiator => this.operationFilterFactory.CreateInitiatedByFilter(initiator));
            return this.aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationTargetObjectFilter(IEnumerable<GuidOrDN> targets)
        {
            var filters = targets?.Select(target => this.operationFilterFactory.CreateTargetObjectFilter(target));
            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// EndsWith on the target DN matches objects anywhere below each given container, and also
        /// the container itself, since a DN ends with itself.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateOperationParentContainerDNFilter(IEnumerable<string> parentContainers)
        {
            var filters = parentContainers?.Select(parent =>
                this.filterFactory.CreatePropertyEndsWithFilter(OperationPropertyNames.TargetDN, parent));

            return this.aggregator.Or(filters);
        }

        WorkflowObjectFilter IComplexFilterFactory.CreateOperationTargetClassFilter(IEnumerable<string> objectClasses)
        {
            var filters = objectClasses?.Select(objectClass =>
                this.filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.TargetClass, objectClass));

            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// An operation matches if any of the listed attributes is present on it, whatever its
        /// value.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateOperationChangedAttributesFilter(IEnumerable<string> attributes)
        {
            var filters = attributes?.Select(attr => this.filterFactory.CreateAttributePresentFilter(attr));
            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// Unlike the other lists, constraints are joined with And, so an operation must satisfy
        /// every constraint. Null filters returned by the constraint factory are dropped by the
        /// aggregator.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateOperationAttributeConstraintsFilter(IEnumerable<IAttributeValueConstraint> constraints)
        {
            var filters = constraints?.Select(constraint => this.constraintFilterFactory.CreateFilter(constraint));
            return this.aggregator.And(filters);
        }

        /// <summary>
        /// Three states: null adds no constraint, true keeps operations whose initiator SID equals
        /// the current client's SID, and false wraps the same filter in Not.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateOperationInitiatedByMeFilter(bool? initiatedByMe)
        {
            if (initiatedByMe == null)
                return null;

            // The client session is read only after the null check, so a null argument never
            // touches the service configuration.
            var filter = this.filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.InitiatorSid,
                this.serviceConfiguration.ClientSession.ClientSid.ToString());

            return initiatedByMe.Value 
                ? filter : this.aggregator.Not(filter);
        }

        /// <summary>
        /// Matches task IDs exactly, unlike CreateWorkflowTaskIDFilter, which matches every task of
        /// the operation derived from each ID.
        /// </summary>
        public WorkflowObjectFilter CreateTaskIDFilter(IEnumerable<string> taskIDs)
        {
            var filters = taskIDs?.Select(id =>
                this.filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.TaskID, id));

            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// Derives an operation ID from each workflow task ID and matches every task that belongs
        /// to that operation.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateWorkflowTaskIDFilter(IEnumerable<string> taskIDs)
        {
            var filters = taskIDs?.Select(id =>
                {
                    // An ID with fewer than two dashes still maps to a filter rather than being
                    // dropped, but it is a fixed prefix "dummy_id-". Dropping it instead could
                    // leave the whole result null, which would mean no constraint.
                    if (id.Count(c => c == '-') < 2)
                        return this.taskFilterFactory.CreateOperationFilter("dummy_id");

                    // Everything after the last dash is removed. For example "ab-12-7" gives
                    // "ab-12", which the task factory turns into a TaskID starts-with "ab-12-"
                    // filter.
                    var idx = id.LastIndexOf('-');
                    var opID = id.Remove(idx);
                    return this.taskFilterFactory.CreateOperationFilter(opID);
                });

            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// The property name here is a string literal instead of a constant from the property-name
        /// classes.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateWorkflowDefinitionIDFilter(IEnumerable<string> IDs)
        {
            var filters = IDs?.Select(id =>
                filterFactory.CreatePropertyEqualityFilter("WorkflowDefinitionID", id));

            return this.aggregator.Or(filters);
        }

        public WorkflowObjectFilter CreateTaskTypeFilter(IEnumerable<TaskType> types)
        {
            var filters = types?.Select(type => this.taskFilterFactory.CreateTaskTypeFilter(type));
            return this.aggregator.Or(filters);
        }


        public WorkflowObjectFilter CreateTaskStatusFilter(IEnumerable<TaskStatus> statuses)
        {
            var filters = statuses?.Select(status => this.taskFilterFactory.CreateTaskStatusFilter(status));
            return this.aggregator.Or(filters);
        }

        public WorkflowObjectFilter CreateTaskApproverFilter(IEnumerable<System.Security.Principal.SecurityIdentifier> approvers)
        {
            var filters = approvers?.Select(approver =>
                this.filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.ApproverSid, approver.ToString()));

            return this.aggregator.Or(filters);
        }

        /// <summary>
        /// Same three-state pattern as CreateOperationInitiatedByMeFilter, applied to the task
        /// approver SID.
        /// </summary>
        public WorkflowObjectFilter CreateTaskApproverIsMeFilter(bool? approverIsMe)
        {
            if (approverIsMe == null)
                return null;

            var filter = this.filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.ApproverSid, 
                this.serviceConfiguration.ClientSession.ClientSid.ToString());

            return approverIsMe.Value
                ? filter : this.aggregator.Not(filter);
        }

        public WorkflowObjectFilter CreateTaskCompletedByFilter(IEnumerable<System.Security.Principal.SecurityIdentifier> completedBy)
        {
            var filters = completedBy?.Select(sid =>
                this.filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.CompletedBy, sid.ToString()));

            return this.aggregator.Or(filters);
        }


        /// <summary>
        /// Same three-state pattern, applied to the SID stored as the task's completer.
        /// </summary>
        public WorkflowObjectFilter CreateTaskCompletedByMeFilter(bool? completedByMe)
        {
            if (completedByMe == null)
                return null;

            var filter = this.filterFactory.CreatePropertyEqualityFilter(TaskPropertyNames.CompletedBy,
                this.serviceConfiguration.ClientSession.ClientSid.ToString());

            return completedByMe.Value
                ? filter : this.aggregator.Not(filter);
        }

        /// <summary>
        /// Each operation ID becomes a task-ID prefix filter, so every task of any listed operation
        /// matches.
        /// </summary>
        WorkflowObjectFilter IComplexFilterFactory.CreateTaskOperationIDFilter(IEnumerable<string> operations)
        {
            var filters = operations?.Select(id => this.taskFilterFactory.CreateOperationFilter(id));
            return this.aggregator.Or(filters);
        }
    }
}
