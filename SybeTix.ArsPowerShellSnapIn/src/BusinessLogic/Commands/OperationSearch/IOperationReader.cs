/*
 * Reads one page of operation search results for a given request.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationReader
    {
        IOperationSearchResponse ReadPage(IRequest request);
    }
}
