/*
 * Declares boolean combinators for WorkflowObjectFilter: And and Or join any number of inner
 * filters, and Not negates one.
 */
using System.Collections.Generic;
using SybeTixServer.Workflow;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    public interface IFilterAggregator
    {
        WorkflowObjectFilter And(IEnumerable<WorkflowObjectFilter> innerFilters);
        WorkflowObjectFilter Or(IEnumerable<WorkflowObjectFilter> innerFilters);
        WorkflowObjectFilter Not(WorkflowObjectFilter innerFilter);
    }
}
