/*
 * Creates one task search request from configuration. The page size is fixed rather than read from
 * the config, IncludeOperations is always set, and the filter comes from the injected task filter
 * builder.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
	public class TaskSearchRequestBuilder : ITaskSearchRequestBuilder
	{
		readonly ITaskSearchFilterBuilder filterBuilder;

		public TaskSearchRequestBuilder(ITaskSearchFilterBuilder filterBuilder)
		{
			this.filterBuilder = filterBuilder;
		}

		ITaskSearchRequest ITaskSearchRequestBuilder.CreateRequest(ITaskSearchConfig config)
		{
			var xmlRequest = new XmlTaskSearchRequest
			{
				PageSize = 1000000,
				IncludeOperations = true,
				Filter = filterBuilder.CreateFilter(config)
			};
			return new TaskSearchRequest(xmlRequest);
		}
	}
}
