/*
 * Turns raw response text into an operation search response. The injected parser deserializes the
 * text, the operation builder converts each XML operation in order, and the resulting list is
 * stored together with the response's cookie.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
	public class OperationSearchResponseBuilder : IOperationSearchResponseBuilder
	{
		private readonly IOperationBuilder operationBuilder;
		private readonly IOperationSearchResponseParser parser;

		public OperationSearchResponseBuilder(IOperationSearchResponseParser parser, IOperationBuilder operationBuilder)
		{
			this.parser = parser;
			this.operationBuilder = operationBuilder;
		}

		public IOperationSearchResponse CreateResponse(string xmlResponse)
		{
			XmlOperationSearchResponse response = parser.Parse(xmlResponse);

			// The list is filled eagerly, so conversion errors surface here rather than during
			// later enumeration.
			var operations = new List<IOperation>();
			// A page with no Operations element yields an empty list, not null. With a positive
			// PageSize, OperationSequence treats that as a short page and stops.
			if (response.Operations != null)
			{
				foreach (var xmlOperation in response.Operations)
				{
					operations.Add(operationBuilder.CreateOperation(xmlOperation));
				}
			}

			return new OperationSearchResponse(response, operations);
		}
	}
}
