/*
 * Executes a configured task action in three steps: it builds the request, sends it through the
 * directory, and then reads the task again so the caller gets its state after the action.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionRunner : ITaskActionRunner
    {
        private readonly IDirectory directory;
        private readonly ITaskActionRequestBuilder requestBuilder;
        private readonly ITaskLookup lookup;

        public TaskActionRunner(IDirectory directory, ITaskActionRequestBuilder requestBuilder, ITaskLookup lookup)
        {
            this.directory = directory;
            this.requestBuilder = requestBuilder;
            this.lookup = lookup;
        }

        ITask ITaskActionRunner.ExecuteAction(ITaskActionConfig config)
        {
            var request = requestBuilder.CreateRequest(config);

            // The cast relies on the builder returning an object that also implements IRequest, as
            // TaskActionRequest does.
            directory.ExecuteRequest((IRequest) request);

            // The task is looked up by ID after the request instead of reusing the earlier object,
            // so the result shows the new status. A task that cannot be found raises
            // TaskNotFoundException.
            return lookup.GetTask(config.TaskID);
        }
    }
}
