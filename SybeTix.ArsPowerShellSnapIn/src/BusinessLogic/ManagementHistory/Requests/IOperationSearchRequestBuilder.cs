/*
 * Declares building an operation search request from the settings held in an
 * IOperationSearchConfig.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using System.Security.Principal;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface IOperationSearchRequestBuilder
    {
        IOperationSearchRequest CreateRequest(IOperationSearchConfig config);
    }
}
