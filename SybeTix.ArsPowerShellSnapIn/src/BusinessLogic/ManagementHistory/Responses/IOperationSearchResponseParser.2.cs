/*
 * Parses the raw XML response string into the server's operation search response object.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface IOperationSearchResponseParser
    {
        XmlOperationSearchResponse Parse(string xmlResponse);
    }
}
