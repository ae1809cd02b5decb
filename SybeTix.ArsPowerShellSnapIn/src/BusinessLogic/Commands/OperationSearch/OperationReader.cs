/*
 * Turns a request into a parsed search response: the directory executes the request and returns
 * XML text, and the response builder converts that text. Each call makes one request and keeps no
 * state between calls.
 */
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationReader : IOperationReader
	{
		private readonly IDirectory directory;
		private readonly IOperationSearchResponseBuilder responseBuilder;

		public OperationReader(IDirectory directory, IOperationSearchResponseBuilder responseBuilder)
		{
			this.directory = directory;
			this.responseBuilder = responseBuilder;
		}

		public IOperationSearchResponse ReadPage(IRequest request)
		{
			string xmlResponse = directory.ExecuteRequest(request);
			return responseBuilder.CreateResponse(xmlResponse);
		}
	}
}
