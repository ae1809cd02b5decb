/*
 * Exposes TaskSearchResponse.Parse behind ITaskSearchResponseParser, so TaskSearchResponseBuilder
 * can be given another parser.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    using SybeTixServer.XmlObjects;

    public class TaskSearchResponseParser : ITaskSearchResponseParser
    {
        public XmlTaskSearchResponse Parse(string xmlResponse)
        {
            return TaskSearchResponse.Parse(xmlResponse);
        }
    }
}
