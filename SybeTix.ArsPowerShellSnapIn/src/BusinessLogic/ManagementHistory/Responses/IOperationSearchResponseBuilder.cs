/*
 * Declares turning a raw XML response string into an IOperationSearchResponse.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface IOperationSearchResponseBuilder
    {
        IOperationSearchResponse CreateResponse(string xmlResponse);
    }
}
