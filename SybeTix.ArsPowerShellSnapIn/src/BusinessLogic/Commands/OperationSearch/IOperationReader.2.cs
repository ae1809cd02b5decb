/*
 * Declares reading a single page of operation search results for a generic IRequest.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
    using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

    public interface IOperationReader
    {
        IOperationSearchResponse ReadPage(IRequest request);
    }
}
