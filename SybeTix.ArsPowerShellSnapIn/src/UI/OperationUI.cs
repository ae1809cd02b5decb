/*
 * Wraps management-history operations for output, with one class per operation type. The base
 * class reads the common fields straight from the wrapped operation. Two abstract layers add the
 * request's controls and then its attribute changes. Each concrete class derives from the layer
 * that fits its request and may add one field of its own. No value is copied: each property reads
 * the operation again on every access.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	public class OperationUI
	{
		private readonly IOperation operation;

		public OperationUI(IOperation operation)
		{
			this.operation = operation;
		}

		/// <summary>
		/// Internal so derived classes and other code in this assembly can reach the raw operation
		/// without exposing it to output.
		/// </summary>
		internal IOperation Operation
		{
			get { return operation; }
		}

		public string ID
		{
			get { return Operation.ID; }
		}

		public Guid? OperationGuid
		{
			get { return Operation.Guid; }
		}

		public OperationType Type
		{
			get { return Operation.Type; }
		}

		public OperationStatus Status
		{
			get { return Operation.Status; }
		}

		public DateTime Initiated
		{
			get { return Operation.Initiated; }
		}

		public DateTime? Completed
		{
			get { return Operation.Completed; }
		}

		public IPrincipalInformation InitiatorInfo
		{
			get { return Operation.InitiatorInfo; }
		}

		public IObjectInformation TargetObjectInfo
		{
			get { return Operation.TargetObjectInfo; }
		}

		public int TasksCount
		{
			get { return Operation.TasksCount; }
		}
	}

	/// <summary>
	/// Adds the request's controls. The kinds that carry no attribute changes derive directly from
	/// this layer.
	/// </summary>
	public abstract class OperationWithControlsUI : OperationUI
	{
		protected OperationWithControlsUI(IOperation operation)
			: base(operation)
		{ }

		public IEnumerable<IControlInfo> Controls
		{
			get { return Operation.Request.Controls; }
		}
	}

	/// <summary>
	/// Adds the request's attribute changes on top of the controls, for operation kinds that carry
	/// new attribute state.
	/// </summary>
	public abstract class OperationWithStateUI : OperationWithControlsUI
	{
		protected OperationWithStateUI(IOperation operation)
			: base(operation)
		{ }

		public IEnumerable<IAttributeChangeInfo> AttributeChanges
		{
			get { return Operation.Request.AttributeChanges; }
		}
	}

	/// <summary>
	/// A copy has both controls and attribute changes, plus the DN of the object it was copied
	/// from.
	/// </summary>
	public class CopyOperationUI : OperationWithStateUI
	{
		public CopyOperationUI(IOperation operation)
			: base(operation)
		{ }

		public string SourceObjectDN
		{
			get { return Operation.Request.SourceObjectDN; }
		}
	}

	public class CreateOperationUI : OperationWithStateUI
	{
		public CreateOperationUI(IOperation operation)
			: base(operation)
		{ }
	}

	/// <summary>
	/// A delete exposes only controls and no attribute changes.
	/// </summary>
	public class DeleteOperationUI : OperationWithControlsUI
	{
		public DeleteOperationUI(IOperation operation)
			: base(operation)
		{ }
	}

	public class DeprovisionOperationUI : OperationWithControlsUI
	{
		public DeprovisionOperationUI(IOperation operation)
			: base(operation)
		{ }
	}

	public class GroupMembershipChangeOperationUI : OperationWithStateUI
	{
		public GroupMembershipChangeOperationUI(IOperation operation)
			: base(operation)
		{ }
	}

	/// <summary>
	/// Derives straight from OperationUI, so a review initiation exposes neither controls nor
	/// attribute changes, only the review GUID.
	/// </summary>
	public class InitiateReviewOperationUI : OperationUI
	{
		public InitiateReviewOperationUI(IOperation operation)
			: base(operation)
		{ }

		public Guid AttestationReviewGuid
		{
			get { return Operation.Request.AttestationReviewGuid; }
		}
	}

	public class ModifyOperationUI : OperationWithStateUI
	{
		public ModifyOperationUI(IOperation operation)
			: base(operation)
		{ }
	}

	/// <summary>
	/// A move exposes controls and the DN of the target container, but no attribute changes.
	/// </summary>
	public class MoveOperationUI : OperationWithControlsUI
	{
		public MoveOperationUI(IOperation operation)
			: base(operation)
		{ }

		public string NewContainerDN
		{
			get { return Operation.Request.NewContainerDN; }
		}
	}

	/// <summary>
	/// A rename exposes controls and the new RDN from the request.
	/// </summary>
	public class RenameOperationUI : OperationWithControlsUI
	{
		public RenameOperationUI(IOperation operation)
			: base(operation)
		{ }

		public string NewRDN
		{
			get { return Operation.Request.NewRDN; }
		}
	}

	public class UndoDeprovisionOperationUI : OperationWithStateUI
	{
		public UndoDeprovisionOperationUI(IOperation operation)
			: base(operation)
		{ }
	}
}
