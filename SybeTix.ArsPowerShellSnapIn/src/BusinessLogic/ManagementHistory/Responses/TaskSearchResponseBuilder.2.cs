/*
 * Turns raw task-search XML into an ITaskSearchResponse by parsing it, letting the task list
 * builder combine tasks with their related operations, and wrapping the result.
 */
using SybeTixServer.XmlObjects;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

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
            var xmlTaskSearchResponse = this.parser.Parse(xmlResponse);
            // Tasks and RelatedOperations are passed on as read, with no null check here; missing
            // elements are left to the task list builder.
            var tasks = this.taskListBuilder.CreateTaskList(xmlTaskSearchResponse.Tasks, xmlTaskSearchResponse.RelatedOperations);
            return new TaskSearchResponse(xmlTaskSearchResponse, tasks);
        }
    }
}
