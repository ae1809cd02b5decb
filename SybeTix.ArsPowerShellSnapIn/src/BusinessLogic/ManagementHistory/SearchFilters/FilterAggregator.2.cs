/*
 * Combines filters with And, Or and Not while normalizing empty cases. Null inputs and null
 * members are treated as "no constraint", so nested combinations collapse instead of producing
 * empty composites.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    internal class FilterAggregator: IFilterAggregator
    {
        WorkflowObjectFilter IFilterAggregator.And(IEnumerable<WorkflowObjectFilter> innerFilters)
        {
            return CreateComposite(innerFilters, WorkflowObjectFilterOperator.And);
        }

        WorkflowObjectFilter IFilterAggregator.Or(IEnumerable<WorkflowObjectFilter> innerFilters)
        {
            return CreateComposite(innerFilters, WorkflowObjectFilterOperator.Or);
        }

        /// <summary>
        /// After nulls are removed, zero filters give null and one filter is returned unwrapped.
        /// Only two or more produce a composite, so And or Or of a single filter never adds a
        /// wrapper.
        /// </summary>
        private static WorkflowObjectFilter CreateComposite(IEnumerable<WorkflowObjectFilter> innerFilters, WorkflowObjectFilterOperator op)
        {
            if (innerFilters == null)
                return null;

            // This stays a lazy query, so Count and the later ElementAt or ToArray each enumerate
            // the input again.
            var filters = innerFilters.Where(x => (x != null));

            switch (filters.Count())
            {
                case 0:
                    return null;

                case 1:
                    return filters.ElementAt(0);
            }

            return WorkflowObjectFilter.CreateComposite(op, filters.ToArray());
        }

        WorkflowObjectFilter IFilterAggregator.Not(WorkflowObjectFilter innerFilter)
        {
            // Negating "no constraint" stays "no constraint" (null) rather than becoming a filter
            // that matches nothing.
            return innerFilter != null ? WorkflowObjectFilter.CreateNotFilter(innerFilter) : null;
        }
    }
}
