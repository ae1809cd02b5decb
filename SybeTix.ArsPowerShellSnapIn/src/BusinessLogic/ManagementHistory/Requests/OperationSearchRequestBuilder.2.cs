/*
 * Builds a search request from a search configuration. It creates an XmlOperationSearchRequest
 * with the configured page size and a filter from the injected filter builder, then wraps it in an
 * OperationSearchRequest. OperationSequence reads pages with that object and writes cookies into
 * it.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public class OperationSearchRequestBuilder : IOperationSearchRequestBuilder
    {
        public OperationSearchRequestBuilder(IOperationSearchFilterBuilder filterBuilder)
        {
            this.filterBuilder = filterBuilder;
        }
        
        public IOperationSearchRequest CreateRequest(IOperationSearchConfig config)
        {
            var request = new XmlOperationSearchRequest
            {
                PageSize = config.PageSize,
                Filter = filterBuilder.CreateFilter(config)
            };
            return new OperationSearchRequest(request);
        }
        
        private readonly IOperationSearchFilterBuilder filterBuilder;
    }
}
