/*
 * Turns raw operation-search XML into an IOperationSearchResponse: the injected parser
 * deserializes it, the operation builder converts each XML operation, and the list plus the XML
 * object are wrapped in an OperationSearchResponse.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    using System.Collections.Generic;

    using Operations;

    using SybeTixServer.XmlObjects;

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
            var xmlOpSearchResponse = this.parser.Parse(xmlResponse);
            var operations = new List<IOperation>();
            // A response with no Operations element yields an empty list rather than null, so the
            // result's Operations can be enumerated.
            if (xmlOpSearchResponse.Operations != null)
            {
                foreach (var xmlOperation in xmlOpSearchResponse.Operations)
                {
                    // Operations are built eagerly, in the order they appear in the response.
                    operations.Add(this.operationBuilder.CreateOperation(xmlOperation));
                }
            }

            return new OperationSearchResponse(xmlOpSearchResponse, operations);
        }
    }
}
