/*
 * Exposes OperationSearchResponse.Parse behind IOperationSearchResponseParser, so
 * OperationSearchResponseBuilder can be given another parser.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    using SybeTixServer.XmlObjects;

    public class OperationSearchResponseParser : IOperationSearchResponseParser
    {
        public XmlOperationSearchResponse Parse(string xmlResponse)
        {
            return OperationSearchResponse.Parse(xmlResponse);
        }
    }
}
