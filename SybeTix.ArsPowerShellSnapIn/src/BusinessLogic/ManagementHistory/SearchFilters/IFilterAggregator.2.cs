/*
 * Combines server workflow object filters with And or Or over a sequence, or negates one filter
 * with Not.
 */
using System.Collections.Generic;
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IFilterAggregator
    {
        WorkflowObjectFilter And(IEnumerable<WorkflowObjectFilter> innerFilters);

        WorkflowObjectFilter Or(IEnumerable<WorkflowObjectFilter> innerFilters);

        WorkflowObjectFilter Not(WorkflowObjectFilter innerFilter);
    }
}
