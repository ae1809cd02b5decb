/*
 * Interface-backed wrapper that forwards response text to OperationSearchResponse.Parse, so the
 * response builder receives parsing through injection.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
	public class OperationSearchResponseParser : IOperationSearchResponseParser
	{
		public XmlOperationSearchResponse Parse(string xmlResponse)
		{
			return OperationSearchResponse.Parse(xmlResponse);
		}
	}
}
