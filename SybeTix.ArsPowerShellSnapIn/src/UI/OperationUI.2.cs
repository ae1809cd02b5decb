/*
 * Presents a management-history operation as read-only properties, each read through to the
 * wrapped IOperation when it is accessed. Three layers build up the view. OperationUI holds the
 * fields common to every operation, OperationWithControlsUI adds the request's custom controls,
 * and OperationWithStateUI adds the request's attribute changes. Each concrete class picks the
 * layer that fits its kind of operation and may add one request field of its own, such as the
 * source DN of a copy or the new container of a move.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    /// <summary>
    /// Provides access to information about a management operation
    /// </summary>
    public class OperationUI
    {
        private readonly IOperation operation;

        public OperationUI(IOperation operation)
        {
            this.operation = operation;
        }

        /// <summary>
        /// Internal, so subclasses and other code in this assembly can reach the wrapped operation
        /// without exposing it publicly.
        /// </summary>
        internal IOperation Operation { get { return operation; } }

        public string ID { get { return Operation.ID; } }

        public Guid? OperationGuid { get { return Operation.Guid; } }

        public OperationType Type { get { return Operation.Type; } }

        public OperationStatus Status { get { return Operation.Status; } }

        public DateTime Initiated { get { return Operation.Initiated; } }

        public DateTime? Completed { get { return Operation.Completed; } }

        public IPrincipalInformation InitiatorInfo { get { return Operation.InitiatorInfo; } }

        public IObjectInformation TargetObjectInfo { get { return Operation.TargetObjectInfo; } }

        public int TasksCount { get { return Operation.TasksCount; } }
    }

    /// <summary>
    /// Provides access to information about an operation that may have custom controls
    /// </summary>
    public abstract class OperationWithControlsUI : OperationUI
    {
        /// <summary>
        /// Protected, so only subclasses create this view. It keeps no state beyond the wrapped
        /// operation.
        /// </summary>
        protected OperationWithControlsUI(IOperation operation)
            : base(operation)
        {
        }

        /// <summary>
        /// Returns information about the custom controls of the registered operation
        /// </summary>
        public IEnumerable<IControlInfo> Controls { get { return Operation.Request.Controls; } }
    }

    /// <summary>
    /// Provides access to information about an operation that changes state of an object
    /// </summary>
    public abstract class OperationWithStateUI : OperationWithControlsUI
    {
        /// <summary>
        /// Inherits Controls, so every state-changing view reports controls as well as attribute
        /// changes.
        /// </summary>
        protected OperationWithStateUI(IOperation operation)
            : base(operation)
        {
        }

        /// <summary>
        /// Returns the changes made to the state of the object as a result of the operation
        /// </summary>
        public IEnumerable<IAttributeChangeInfo> AttributeChanges { get { return Operation.Request.AttributeChanges; } }
    }

    public class CopyOperationUI : OperationWithStateUI
    {
        public CopyOperationUI(IOperation operation)
            : base(operation)
        {
        }

        /// <summary>
        /// Read from the operation's request on each access, not copied at construction.
        /// </summary>
        public string SourceObjectDN { get { return Operation.Request.SourceObjectDN; } }
    }

    public class CreateOperationUI : OperationWithStateUI
    {
        public CreateOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    /// <summary>
    /// Delete, deprovision, move, rename and undelete views expose controls but no attribute
    /// changes.
    /// </summary>
    public class DeleteOperationUI : OperationWithControlsUI
    {
        public DeleteOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    public class DeprovisionOperationUI : OperationWithControlsUI
    {
        public DeprovisionOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    public class GroupMembershipChangeOperationUI : OperationWithStateUI
    {
        public GroupMembershipChangeOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    /// <summary>
    /// Derives straight from OperationUI, so it exposes neither controls nor attribute changes.
    /// </summary>
    public class InitiateReviewOperationUI : OperationUI
    {
        public InitiateReviewOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    public class ModifyOperationUI : OperationWithStateUI
    {
        public ModifyOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    public class MoveOperationUI : OperationWithControlsUI
    {
        public MoveOperationUI(IOperation operation)
            : base(operation)
        {
        }

        /// <summary>
        /// Read from the request on each access, as SourceObjectDN is for copies.
        /// </summary>
        public string NewContainerDN { get { return Operation.Request.NewContainerDN; } }
    }

    public class RenameOperationUI : OperationWithControlsUI
    {
        public RenameOperationUI(IOperation operation)
            : base(operation)
        {
        }

        /// <summary>
        /// Gets the new relative distinguished name of the target object
        /// </summary>
        public string NewRDN { get { return Operation.Request.NewRDN; } }
    }

    public class UndeleteOperationUI : OperationWithControlsUI
    {
        public UndeleteOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }

    /// <summary>
    /// Unlike UndeleteOperationUI, this view derives from OperationWithStateUI, so it also reports
    /// attribute changes.
    /// </summary>
    public class UndoDeprovisionOperationUI : OperationWithStateUI
    {
        public UndoDeprovisionOperationUI(IOperation operation)
            : base(operation)
        {
        }
    }
}
