/*
 * Declares parsing raw XML into an XmlTaskSearchResponse object.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface ITaskSearchResponseParser
    {
        XmlTaskSearchResponse Parse(string xmlResponse);
    }
}
