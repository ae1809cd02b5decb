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
			// The instance is identified by its task GUID, in the 36-character hyphenated form. A
			// null workflow throws here.
			id = workflow.TaskGuid.ToString();
		}

		/// <summary>
		/// Gets the identifier. Identifier is a GUID in string format.
		/// </summary>
		/// <value>The identifier.</value>
		/// <returns>The identifier.</returns>
		public string ID { get { return id; } }
	}
}
