/*
 * Creates and wraps task sequences. Create and Limit build a TaskSequence or a LimitedTaskSequence
 * and pass it through the service locator's BuildUp, so the container can supply late dependencies
 * such as the reader that TaskSequence.Initialize takes. Filter wraps an existing sequence in a
 * FilteredTaskSequence, using a filter built from the search config.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSequenceFactory : ITaskSequenceFactory
    {
        private readonly IServiceLocator serviceLocator;
        private readonly ITaskFilterBuilder filterBuilder;

        public TaskSequenceFactory(IServiceLocator serviceLocator, ITaskFilterBuilder filterBuilder)
        {
            this.serviceLocator = serviceLocator;
            this.filterBuilder = filterBuilder;
        }

        ITaskSequence ITaskSequenceFactory.Create(ITaskSearchRequest request)
        {
            var taskSequence = new TaskSequence(request);
            return serviceLocator.BuildUp(taskSequence);
        }

        ITaskSequence ITaskSequenceFactory.Limit(ITaskSequence taskSequence, int sizeLimit)
        {
            var limitedTaskSequence = new LimitedTaskSequence(taskSequence, sizeLimit);
            return serviceLocator.BuildUp(limitedTaskSequence);
        }

        ITaskSequence ITaskSequenceFactory.Filter(ITaskSequence taskSequence, ITaskSearchConfig config)
        {
            // Unlike the other two methods, the filtered wrapper is returned without going through
            // BuildUp.
            return new FilteredTaskSequence(taskSequence, filterBuilder.CreateFilter(config));
        }
    }

}
