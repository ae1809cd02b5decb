/*
 * Reads one page of task search results for a given request.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskReader
    {
        ITaskSearchResponse ReadPage(IRequest request);
    }
}
