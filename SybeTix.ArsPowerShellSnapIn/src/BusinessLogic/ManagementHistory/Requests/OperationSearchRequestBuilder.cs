/*
 * Builds an operation search request from command configuration. The page size is copied from the
 * config, the filter comes from the injected filter builder, and the cookie is left at the XML
 * object's default.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
	public class OperationSearchRequestBuilder : IOperationSearchRequestBuilder
	{
		readonly IOperationSearchFilterBuilder filterBuilder;

		public OperationSearchRequestBuilder(IOperationSearchFilterBuilder filterBuilder)
		{
			this.filterBuilder = filterBuilder;
		}

		public IOperationSearchRequest CreateRequest(IOperationSearchConfig config)
		{
			// PageSize is taken as given. OperationSequence stops once a page returns fewer items
			// than this.
			var xmlRequest = new XmlOperationSearchRequest
			{
				PageSize = config.PageSize,
				Filter = filterBuilder.CreateFilter(config)
			};
			return new OperationSearchRequest(xmlRequest);
		}
	}
}
