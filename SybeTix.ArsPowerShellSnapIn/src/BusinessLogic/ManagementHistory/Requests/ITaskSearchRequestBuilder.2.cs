/*
 * Builds a paged task search request from a task search configuration.
 */
using SybeTixServer.Common.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface ITaskSearchRequestBuilder
    {
        ITaskSearchRequest CreateRequest(ITaskSearchConfig config);
    }
}
