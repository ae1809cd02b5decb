/*
 * Search request for operations, adding a page size to the base request.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface IOperationSearchRequest : IRequest    
    {
        int PageSize { get; }
    }
}
