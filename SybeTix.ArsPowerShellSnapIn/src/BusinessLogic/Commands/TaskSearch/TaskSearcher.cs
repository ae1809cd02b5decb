/*
 * Runs a search from a config. It builds a directory request, lets the factory create a task
 * sequence for it, and wraps that in a filter chosen from the config. When SizeLimit is positive
 * it adds a size-limiting wrapper on top.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSearcher : ITaskSearcher
    {
        readonly ITaskSearchRequestBuilder requestBuilder;
        readonly ITaskSequenceFactory taskSequenceFactory;

        public TaskSearcher(
            ITaskSearchRequestBuilder requestBuilder,
            ITaskSequenceFactory taskSequenceFactory
            )
        {
            this.requestBuilder = requestBuilder;
            this.taskSequenceFactory = taskSequenceFactory;
        }

        ITaskSequence ITaskSearcher.Execute(ITaskSearchConfig config)
        {
            var request = requestBuilder.CreateRequest(config);

            using(var sequence = taskSequenceFactory.Create(request))
            using(var filteredSequence = taskSequenceFactory.Filter(sequence, config))
                return config.SizeLimit > 0 ? taskSequenceFactory.Limit(filteredSequence, config.SizeLimit) : filteredSequence;
        }
    }
}
