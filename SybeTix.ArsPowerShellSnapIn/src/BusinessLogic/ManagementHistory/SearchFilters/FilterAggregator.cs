/*
 * Combines filters into And or Or composites, or a Not, treating null as "no filter". A null
 * sequence and null elements are dropped. A combination that ends up empty yields null, so callers
 * can pass optional criteria through unchecked.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTixServer.Workflow;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    /// <summary>
    /// Combines Workflow.WorkflowObjectFilter instances.
    /// </summary>
    class FilterAggregator : IFilterAggregator
    {
        WorkflowObjectFilter IFilterAggregator.And(IEnumerable<WorkflowObjectFilter> innerFilters)
        {
            return CreateComposite(innerFilters, WorkflowObjectFilterOperator.And);
        }

        WorkflowObjectFilter IFilterAggregator.Or(IEnumerable<WorkflowObjectFilter> innerFilters)
        {
            return CreateComposite(innerFilters, WorkflowObjectFilterOperator.Or);
        }

        private static WorkflowObjectFilter CreateComposite(IEnumerable<WorkflowObjectFilter> innerFilters,
            WorkflowObjectFilterOperator op)
        {
            if (innerFilters == null)
                return null;

            // The Where query is deferred. Count and then ElementAt or ToArray each enumerate it
            // again, so selectors in the source sequence run more than once per call.
            IEnumerable<WorkflowObjectFilter> filters = innerFilters.Where(x => (x != null));

            switch (filters.Count())
            {
                case 0:
                    return null;

                // A single surviving filter is returned as is rather than wrapped in a one-element
                // composite.
                case 1:
                    return filters.ElementAt(0);

                default:
                    return WorkflowObjectFilter.CreateComposite(op, filters.ToArray());
            }
        }

        /// <summary>
        /// Not(null) returns null, so a missing inner filter stays "no constraint" instead of
        /// becoming "exclude everything".
        /// </summary>
        WorkflowObjectFilter IFilterAggregator.Not(WorkflowObjectFilter innerFilter)
        {
            if (innerFilter != null)
                return WorkflowObjectFilter.CreateNotFilter(innerFilter);

            return null;
        }
    }
}
