/*
 * Declares turning a raw XML response string into an ITaskSearchResponse.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface ITaskSearchResponseBuilder
    {
        ITaskSearchResponse CreateResponse(string xmlResponse);
    }
}
