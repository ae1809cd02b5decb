/*
 * Reads one page per call, turning an IRequest into an ITaskSearchResponse.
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
