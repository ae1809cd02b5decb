/*
 * Interface-backed wrapper that forwards task response text to TaskSearchResponse.Parse for
 * injection into the response builder.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
	public class TaskSearchResponseParser : ITaskSearchResponseParser
	{
		public XmlTaskSearchResponse Parse(string xmlResponse)
		{
			return TaskSearchResponse.Parse(xmlResponse);
		}
	}
}
