/*
 * A search request for operations that adds a page size to IRequest.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface IOperationSearchRequest : IRequest
    {
        int PageSize { get; }
    }
}
