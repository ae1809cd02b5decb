using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	/// <summary>
	/// WorkflowInstanceParameter. Used to get an instance of the workflow.
	/// </summary>
	public class WorkflowInstanceParameter : IWorkflowIdentity
	{
		private readonly string id;

		/// <summary>Initializes a new instance of the <see cref="WorkflowInstanceParameter" /> class.</summary>
		/// <param name="id">The ID.</param>
		public WorkflowInstanceParameter(string id)
		{
			// Kept exactly as passed, with no check that it parses as a GUID.
			this.id = id;
		}

		/// <summary>Initializes a new instance of the <see cref="WorkflowInstanceParameter"/> class.</summary>
		/// <param name="workflow">The workflow.</param>
		public WorkflowInstanceParameter(WorkflowInstanceUI workflow)
		{
			// The instance is identified by its task ID ("<operation ID>-<n>"), which the task search
			// filters on. A null workflow throws here.
			id = workflow.ID;
		}

		/// <summary>
		/// Gets the identifier: the workflow instance's task ID.
		/// </summary>
		/// <value>The identifier.</value>
		/// <returns>The identifier.</returns>
		public string ID { get { return id; } }
	}
}
