/*
 * Builds a task search response from the raw XML response string.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface ITaskSearchResponseBuilder
    {
        ITaskSearchResponse CreateResponse(string xmlResponse);
    }
}
