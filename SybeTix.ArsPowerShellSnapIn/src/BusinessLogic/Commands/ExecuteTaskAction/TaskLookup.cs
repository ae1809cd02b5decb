/*
 * Finds a single task in one of two ways: it takes the task object an identity already holds, or
 * it runs a task search on the ID. An empty search result is turned into TaskNotFoundException.
 * Both lookup methods are virtual.
 */
using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public class TaskLookup : ITaskLookup
    {
        private readonly ITaskSearchConfigBuilder configBuilder;
        private readonly ITaskSearcher searcher;

        public TaskLookup(ITaskSearchConfigBuilder configBuilder, ITaskSearcher searcher)
        {
            this.configBuilder = configBuilder;
            this.searcher = searcher;
        }

        #region ITaskLookup Members

        public virtual ITask GetTask(ITaskIdentity task)
        {
            // A task object carried in the identity is returned directly with no search; the ID is
            // searched only when that object is null.
            return task.Task ?? GetTask(task.ID);
        }

        public virtual ITask GetTask(string taskID)
        {
            try
            {
                var config = configBuilder.CreateConfig(taskID);
                var tasks = searcher.Execute(config);
                // First throws InvalidOperationException when the result is empty. When the search
                // returns several tasks, the first one is taken.
                return tasks.First();
            }
            catch (InvalidOperationException)
            {
                // Any InvalidOperationException raised while building the config, searching, or
                // calling First ends up here and is reported as the task not being found.
                throw new TaskNotFoundException(taskID);
            }
        }
        
        #endregion
    }
}
