/*
 * Turns an operation search config into a WorkflowObjectFilter.
 */
using SybeTixServer.Workflow;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationSearchFilterBuilder
    {
        WorkflowObjectFilter CreateFilter(IOperationSearchConfig config);
    }
}
