/*
 * Builds a paged operation search request from an operation search configuration.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface IOperationSearchRequestBuilder
    {
        IOperationSearchRequest CreateRequest(IOperationSearchConfig config);
    }
}
