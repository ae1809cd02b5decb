/*
 * Declares translating an IOperationSearchConfig into a WorkflowObjectFilter from
 * SybeTixServer.Common.Services.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using SybeTixServer.Common.Services;

    public interface IOperationSearchFilterBuilder
    {
        WorkflowObjectFilter CreateFilter(IOperationSearchConfig config);
    }
}
