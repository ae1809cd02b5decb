/*
 * Identifies a task either by an ID string or by a TaskUI's task; when a task is held, ID comes
 * from it.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.UI;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	public class TaskIdentityParameter : ITaskIdentity
	{
		private readonly string id;
		private readonly SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks.ITask task;

		public TaskIdentityParameter(string id)
		{
			this.id = id;
		}

		public TaskIdentityParameter(TaskUI task)
		{
			// Built this way, the id field stays null and ID reads task.ID.
			this.task = task.Task;
		}

		#region ITaskIdentity Members

		public string ID
		{
			get
			{
				if (task != null)
					return task.ID;

				// The string-built form has no Task, so Task returns null.
				return id;
			}
		}

		public SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks.ITask Task
		{
			get { return task; }
		}

		#endregion
	}
}
