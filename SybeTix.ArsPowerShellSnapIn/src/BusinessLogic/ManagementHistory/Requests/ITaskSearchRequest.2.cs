/*
 * Search request for tasks, adding a page size to the base request.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface ITaskSearchRequest : IRequest    
    {
        int PageSize { get; }
    }
}
