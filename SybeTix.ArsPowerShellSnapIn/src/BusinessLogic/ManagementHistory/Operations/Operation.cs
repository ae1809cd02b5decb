/*
 * Immutable record of one management-history operation. The constructor stores the request,
 * initiator, target, type, status, identifiers, task count and timestamps, and each property
 * returns its stored value unchanged.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class Operation : IOperation
	{
		private readonly IOperationRequest request;
		private readonly IPrincipalInformation initiator;
		private readonly IObjectInformation target;
		private readonly OperationType type;
		private readonly OperationStatus status;
		/// <summary>
		/// Nullable, so an operation can exist with an ID string but no GUID.
		/// </summary>
		private readonly Guid? guid;
		private readonly string id;
		private readonly int tasksCount;
		private readonly DateTime initiated;
		/// <summary>
		/// Nullable, unlike Initiated; the caller decides when a completion time is absent.
		/// </summary>
		private readonly DateTime? completed;

		/// <summary>
		/// Arguments are stored as given, with no null or range checks; a null initiator, target or
		/// request comes back as null from its property.
		/// </summary>
		public Operation(IOperationRequest request,
			IPrincipalInformation initiator,
			IObjectInformation target,
			OperationType type,
			OperationStatus status,
			Guid? guid,
			string id,
			int tasksCount,
			DateTime initiated,
			DateTime? completed)
		{
			this.request = request;
			this.initiator = initiator;
			this.target = target;
			this.type = type;
			this.status = status;
			this.guid = guid;
			this.id = id;
			this.tasksCount = tasksCount;
			this.initiated = initiated;
			this.completed = completed;
		}

		public OperationType Type
		{
			get { return type; }
		}

		public Guid? Guid
		{
			get { return guid; }
		}

		public string ID
		{
			get { return id; }
		}

		public OperationStatus Status
		{
			get { return status; }
		}

		public int TasksCount
		{
			get { return tasksCount; }
		}

		public IPrincipalInformation InitiatorInfo
		{
			get { return initiator; }
		}

		public IObjectInformation TargetObjectInfo
		{
			get { return target; }
		}

		public DateTime Initiated
		{
			get { return initiated; }
		}

		/// <summary>
		/// Returns null whenever the caller passed null for completed.
		/// </summary>
		public DateTime? Completed
		{
			get { return completed; }
		}

		public IOperationRequest Request
		{
			get { return request; }
		}
	}
}
