using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Provides access to information on a task, given the task's unique ID
    /// or an ITask reference to the task.
    /// </summary>
    public class TaskIdentityParameter : ITaskIdentity
    {
        /// <summary>
        /// Each constructor sets only one of these fields, and the other stays null.
        /// </summary>
        private readonly string id;
        private readonly ITask task;

        /// <summary>
        /// Initializes a new instance of the TaskIdentityParameter class.
        /// </summary>
        /// <param name="id">Unique id of a task.</param>
        public TaskIdentityParameter(string id)
        {
            this.id = id;
        }

        /// <summary>
        /// Initializes a new instance of the TaskIdentityParameter class.
        /// </summary>
        /// <param name="task">Task identified by this identity parameter.</param>
        public TaskIdentityParameter(TaskUI task)
        {
            // Throws if task is null. If task.Task is null, both fields stay null.
            this.task = task.Task;
        }

        #region ITaskIdentity members
        /// <summary>
        /// Gets the task id.
        /// </summary>
        public string ID
        {
            get
            {
                // When built from a TaskUI, the id comes from the task itself. When built from a
                // string, it is that string, which may be null.
                return (task != null) ? task.ID : id;
            }
        }

        /// <summary>
        /// Gets an ITask reference to the task.
        /// </summary>
        public ITask Task
        {
            get
            {
                // Null when built from an id string; no lookup is done here.
                return task;
            }
        }
        #endregion
    }
}
