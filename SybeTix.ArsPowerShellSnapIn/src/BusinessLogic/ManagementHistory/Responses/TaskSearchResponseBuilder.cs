/*
 * Parses raw task response text, then hands the XML tasks and their related operations to the task
 * list builder, which produces the task objects. The result is wrapped in a task search response.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
	public class TaskSearchResponseBuilder : ITaskSearchResponseBuilder
	{
		private readonly ITaskSearchResponseParser parser;
		private readonly ITaskListBuilder taskListBuilder;

		public TaskSearchResponseBuilder(ITaskSearchResponseParser parser, ITaskListBuilder taskListBuilder)
		{
			this.parser = parser;
			this.taskListBuilder = taskListBuilder;
		}

		public ITaskSearchResponse CreateResponse(string xmlResponse)
		{
			XmlTaskSearchResponse response = parser.Parse(xmlResponse);
			// No null check happens here, unlike in the operation response builder; a null Tasks
			// or RelatedOperations value is passed to the list builder as is.
			IEnumerable<ITask> tasks = taskListBuilder.CreateTaskList(response.Tasks, response.RelatedOperations);
			return new TaskSearchResponse(tasks);
		}
	}
}
