/*
 * Builds an operation search response from the raw XML response string.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface IOperationSearchResponseBuilder
    {
        IOperationSearchResponse CreateResponse(string xmlResponse);
    }
}
