/*
 * Wraps management-history tasks for output. The base class holds the task's ID and type.
 * KnownTaskUI adds status, timestamps, completion data and the task's operation, and the
 * subclasses split by task kind. Unity calls Initialize after construction to supply the builder
 * that Operation uses to wrap the task's operation on each read.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	public class TaskUI
	{
		private readonly ITask task;

		public TaskUI(ITask task)
		{
			this.task = task;
		}

		/// <summary>
		/// Unity calls this method after construction when it builds the object. If an instance is
		/// created any other way, OperationUIBuilder stays null.
		/// </summary>
		[InjectionMethod]
		public void Initialize(IOperationUIBuilder operationBuilder)
		{
			OperationUIBuilder = operationBuilder;
		}

		internal ITask Task
		{
			get { return task; }
		}
		
		/// <summary>
		/// Set only through Initialize, so it has a value only after injection has run.
		/// </summary>
		protected IOperationUIBuilder OperationUIBuilder
		{
			get;
			private set;
		}

		public string ID
		{
			get
			{
				return task.ID;
			}
		}

		public TaskType Type
		{
			get { return task.Type; }
		}
	}

	public class KnownTaskUI : TaskUI
	{
		/// <summary>
		/// The internal constructor means that outside this assembly only derived classes can
		/// create instances.
		/// </summary>
		internal KnownTaskUI(ITask task)
			: base(task)
		{ }

		public Guid TaskGuid
		{
			get { return Task.Guid; }
		}

		public TaskStatus Status
		{
			get { return Task.Status; }
		}

		public DateTime Created
		{
			get { return Task.Created; }
		}

		public DateTime LastChanged
		{
			get { return Task.LastChanged; }
		}

		public DateTime? Completed
		{
			get { return Task.Completed; }
		}

		public IPrincipalInformation CompletedBy
		{
			get { return Task.CompletedBy; }
		}

		public string CompletionReason
		{
			get { return Task.CompletionReason; }
		}

		public OperationUI Operation
		{
			// Wraps the task's operation through the injected builder on every read, so each call
			// returns a new OperationUI.
			get { return OperationUIBuilder.CreateOperationUI(Task.Operation); }
		}
	}

	public class ApprovalTaskUI : KnownTaskUI
	{
		public ApprovalTaskUI(ITask task)
			: base(task)
		{ }

		public Guid ApprovalRuleGuid
		{
			get { return Task.ApprovalRuleGuid; }
		}

		/// <summary>
		/// Passes on the task's approver list as it is, without copying it.
		/// </summary>
		public IEnumerable<IObjectInformation> Approvers
		{
			get { return Task.Approvers; }
		}
	}

	/// <summary>
	/// Adds no members. Only the type separates membership review tasks.
	/// </summary>
	public class GroupMembershipReviewTaskUI : KnownTaskUI
	{
		public GroupMembershipReviewTaskUI(ITask task)
			: base(task)
		{ }
	}

	/// <summary>
	/// Adds no members. Only the type separates scheduled link tasks.
	/// </summary>
	public class ScheduledLinkTaskUI : KnownTaskUI
	{
		public ScheduledLinkTaskUI(ITask task)
			: base(task)
		{ }
	}
}
