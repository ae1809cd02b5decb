/*
 * Builds a task search request from a search config: the filter comes from the injected filter
 * builder, the page size is fixed and operations are always included.
 */
using SybeTixServer.Common.Services;
using SybeTixServer.XmlObjects;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
    public class TaskSearchRequestBuilder : ITaskSearchRequestBuilder
    {
        private readonly ITaskSearchFilterBuilder filterBuilder;

        public TaskSearchRequestBuilder(ITaskSearchFilterBuilder filterBuilder)
        {
            this.filterBuilder = filterBuilder;
        }

        ITaskSearchRequest ITaskSearchRequestBuilder.CreateRequest(ITaskSearchConfig config)
        {
            // A page size of 1,000,000 asks for up to a million tasks in one response, and
            // IncludeOperations asks for related operations as well.
            var xmlRequest = new XmlTaskSearchRequest()
            {
                PageSize = 1000000,
                IncludeOperations = true,
                Filter = this.filterBuilder.CreateFilter(config)
            };
            return new TaskSearchRequest(xmlRequest);
        }
    }
}
