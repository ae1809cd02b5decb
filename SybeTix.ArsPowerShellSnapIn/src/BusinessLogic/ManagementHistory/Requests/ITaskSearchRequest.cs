/*
 * A search request for tasks that adds a page size to IRequest.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface ITaskSearchRequest : IRequest
    {
        int PageSize { get; }
    }
}
