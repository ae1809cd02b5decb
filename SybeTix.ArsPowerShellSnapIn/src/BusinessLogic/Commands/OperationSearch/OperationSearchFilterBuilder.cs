/*
 * Combines every criterion of a search config into one workflow filter. The factory builds one
 * sub-filter for each of the twelve criteria and receives the config value as it is, including
 * null for absent criteria. The aggregator then joins all twelve sub-filters with a logical AND.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters;
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationSearchFilterBuilder : IOperationSearchFilterBuilder
	{
		private readonly IComplexFilterFactory filterFactory;
		private readonly IFilterAggregator filterAggregator;

		public OperationSearchFilterBuilder(IComplexFilterFactory filterFactory, IFilterAggregator filterAggregator)
		{
			this.filterFactory = filterFactory;
			this.filterAggregator = filterAggregator;
		}
		
		WorkflowObjectFilter IOperationSearchFilterBuilder.CreateFilter(IOperationSearchConfig config)
		{
			// The initiation period is matched against the Created property and the completion
			// period against Modified. Swapping these names would change which timestamp each
			// period filters on.
			var filters = new List<WorkflowObjectFilter>
			              {
			              	filterFactory.CreateDateIntervalFilter(config.InitiatedPeriod, OperationPropertyNames.Created),
			              	filterFactory.CreateDateIntervalFilter(config.CompletedPeriod, OperationPropertyNames.Modified),
			              	filterFactory.CreateOperationAttributeConstraintsFilter(config.AttributeConstraints),
			              	filterFactory.CreateOperationChangedAttributesFilter(config.ChangedAttributes),
			              	filterFactory.CreateOperationInitiatedByFilter(config.InitiatedBy),
			              	filterFactory.CreateOperationInitiatedByMeFilter(config.InitiatedByMe),
			              	filterFactory.CreateOperationParentContainerDNFilter(config.ParentContainerDN),
			              	filterFactory.CreateOperationsFilter(config.OperationID),
			              	filterFactory.CreateOperationStatusesFilter(config.OperationStatus),
			              	filterFactory.CreateOperationTypesFilter(config.OperationType),
			              	filterFactory.CreateOperationTargetClassFilter(config.TargetObjectClass),
			              	filterFactory.CreateOperationTargetObjectFilter(config.TargetObject)
			              };
			return filterAggregator.And(filters);
		}
	}
}
