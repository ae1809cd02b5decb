/*
 * Reads one page of search results: the directory executes the request, and the response builder
 * turns the returned result into a task search response.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskReader : ITaskReader
    {
        readonly IDirectory directory;
        readonly ITaskSearchResponseBuilder responseBuilder;

        public TaskReader(IDirectory directory, ITaskSearchResponseBuilder responseBuilder)
        {
            this.directory = directory;
            this.responseBuilder = responseBuilder;
        }

        ITaskSearchResponse ITaskReader.ReadPage(IRequest request)
        {
           // Neither call is wrapped, so a failure in the directory or in parsing reaches the
           // caller.
           var resultXml = directory.ExecuteRequest(request);
           return responseBuilder.CreateResponse(resultXml);
        }
    }
}
