using System;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	/// <summary>
	/// The Parameter used to get the workflow definition.
	/// </summary>
	public class WorkflowDefinitionParameter : IWorkflowIdentity
	{
		private readonly string id;

		/// <summary>Initializes a new instance of the <see cref="WorkflowDefinitionParameter" /> class.</summary>
		/// <param name="id">The ID.</param>
		public WorkflowDefinitionParameter(string id)
		{
			// Stored as given, without parsing or trimming, so ID returns exactly the caller's
			// text.
			this.id = id;
		}

		/// <summary>Initializes a new instance of the <see cref="WorkflowDefinitionParameter" /> class.</summary>
		/// <param name="guid">The unique identifier.</param>
		public WorkflowDefinitionParameter(Guid guid)
		{
			// Default "D" format: 36 characters, lowercase hex in 8-4-4-4-12 groups separated by
			// hyphens.
			id = guid.ToString();
		}

		/// <summary>Initializes a new instance of the <see cref="WorkflowDefinitionParameter" /> class.</summary>
		/// <param name="workflow">The workflow.</param>
		public WorkflowDefinitionParameter(WorkflowDefinitionObject workflow)
		{
			// A null workflow throws NullReferenceException here.
			id = workflow.Guid.ToString();
		}

		/// <summary>
		/// Gets the identifier. Identifier is a GUID in string format.
		/// </summary>
		/// <value>The identifier.</value>
		/// <returns>The identifier.</returns>
		public string ID
		{
			get { return id; }
		}
	}
}
