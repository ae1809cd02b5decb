/*
 * Declares building a task search request from the settings in an ITaskSearchConfig.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public interface ITaskSearchRequestBuilder
    {
        ITaskSearchRequest CreateRequest(ITaskSearchConfig config);
    }
}
