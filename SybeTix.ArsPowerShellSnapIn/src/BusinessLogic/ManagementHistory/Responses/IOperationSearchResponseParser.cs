/*
 * Declares parsing a raw XML response string into an XmlOperationSearchResponse object.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface IOperationSearchResponseParser
    {
        XmlOperationSearchResponse Parse(string xmlResponse);
    }
}
