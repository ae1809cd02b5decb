/*
 * Turns a task search configuration into a single workflow object filter. CreateFilter asks the
 * injected factory for one filter per search criterion and hands the whole list to the
 * aggregator's And, which returns the combined filter.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters;
using SybeTixServer.Common.Services;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    internal class TaskSearchFilterBuilder : ITaskSearchFilterBuilder
    {
        private readonly IComplexFilterFactory filterFactory;
        private readonly IFilterAggregator aggregator;

        public TaskSearchFilterBuilder(IComplexFilterFactory filterFactory, IFilterAggregator aggregator)
        {
            this.filterFactory = filterFactory;
            this.aggregator = aggregator;
        }

        public WorkflowObjectFilter CreateFilter(ITaskSearchConfig config)
        {
            // The factory is called for each of the fifteen criteria whether or not the config
            // sets a value for it. Whatever the factory returns for an unset value goes into the
            // list too, so the factory and the aggregator decide how unset criteria are treated.
            var listFilters = new List<WorkflowObjectFilter>
                {
                    filterFactory.CreateDateIntervalFilter(config.CreatedPeriod, TaskPropertyNames.Created),
                    filterFactory.CreateDateIntervalFilter(config.CompletedPeriod, TaskPropertyNames.Completed),
                    filterFactory.CreateOperationAttributeConstraintsFilter(config.AttributeConstraints),
                    filterFactory.CreateOperationChangedAttributesFilter(config.ChangedAttributes),
                    filterFactory.CreateTaskOperationIDFilter(config.OperationID),
                    filterFactory.CreateOperationTypesFilter(config.OperationType),
                    filterFactory.CreateTaskApproverFilter(config.ApproverSid),
                    filterFactory.CreateTaskApproverIsMeFilter(config.ApproverIsMe),
                    filterFactory.CreateTaskCompletedByFilter(config.CompletedBySid),
                    filterFactory.CreateTaskCompletedByMeFilter(config.CompletedByMe),
                    filterFactory.CreateTaskIDFilter(config.TaskID),
                    filterFactory.CreateTaskStatusFilter(config.TaskStatus),
                    filterFactory.CreateTaskTypeFilter(config.TaskType),
                    filterFactory.CreateWorkflowDefinitionIDFilter(config.WorkflowDefinitionID),
                    filterFactory.CreateWorkflowTaskIDFilter(config.WorkflowTaskID)
                };

            // The list is passed to And in the order built above. A maintainer adding a criterion
            // only needs to append one more factory call to the list.
            return aggregator.And(listFilters);
        }
    }
}
