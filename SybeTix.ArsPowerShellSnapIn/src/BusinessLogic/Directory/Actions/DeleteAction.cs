/*
 * Runs four directory operations against an object named by its DN: deleting it, deleting it as a
 * tree, deprovisioning it and restoring it. Each Execute binds through the injected directory and
 * sets the "AllowApproval" control to "Confirm". It then applies the caller's controls in the
 * order given, performs the change, and reads the "OperationID" and "OperationStatus" controls
 * back from the same bound object. The injected converter turns the status string into a status
 * value, and the result pairs it with a DN and the operation ID. Two actions are equal only when
 * they have the exact same type and the same directory, converter and DN.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
    /// <summary>
    /// Deletes one object by asking its parent container to remove it as a child, so the controls
    /// go to the parent binding rather than to the object itself.
    /// </summary>
    public class DeleteAction : IDirectoryAction
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;
        /// <summary>
        /// Kept as given; the parent DN is worked out from it only when Execute runs.
        /// </summary>
        private readonly string objectDN;

        public DeleteAction(IDirectory directory, IOperationStatusConverter converter, string objectDN)
        {
            this.directory = directory;
            this.converter = converter;
            this.objectDN = objectDN;
        }

        public ActionResult Execute(IEnumerable<IControl> controls)
        {
            // The parent DN is derived here because the delete is issued through the parent
            // container, not through the object.
            var parentDN = new DistinguishedName(objectDN).ParentDN;
            using (var parentAdsi = directory.BindToObject(parentDN))
            {
                // Set before the caller's controls, which are applied after it in the order they
                // are enumerated.
                parentAdsi.SetControl("AllowApproval", "Confirm");
                foreach (var ctrl in controls)
                {
                    parentAdsi.SetControl(ctrl.Name, ctrl.Value);
                }
                // The child is bound inside the parent's using block and disposed before it, so
                // both bindings are open when DeleteChild runs and when the results are read.
                using (var childAdsi = directory.BindToObject(objectDN))
                {
                    parentAdsi.DeleteChild(childAdsi);
                    // The ID and status are read from the parent, which is the binding that
                    // received the controls and issued the delete.
                    var operationId = parentAdsi.GetControl("OperationID");
                    var status = converter.ConvertFromString(parentAdsi.GetControl("OperationStatus"));
                    // The result reports the DN passed to the constructor.
                    return new ActionResult(objectDN, operationId, status);
                }
            }
        }

        /// <summary>
        /// The static object.Equals treats two nulls as equal, so fields that are both null match.
        /// The DN is compared with string equality, so DNs that differ only in letter case are not
        /// equal.
        /// </summary>
        public bool Equals(DeleteAction obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj.directory, directory) && Equals(obj.converter, converter) && Equals(obj.objectDN, objectDN);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // This is an exact type check, so an instance of a derived class never equals a
            // DeleteAction.
            if (obj.GetType() != typeof(DeleteAction))
                return false;
            return Equals((DeleteAction)obj);
        }
    }

    /// <summary>
    /// Deletes by calling DeleteObject on the object's own binding, so unlike DeleteAction no
    /// parent is bound and the controls are set on the object itself.
    /// </summary>
    public class DeleteTreeAction : IDirectoryAction
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;
        private readonly string objectDN;

        public DeleteTreeAction(IDirectory directory, IOperationStatusConverter converter, string objectDN)
        {
            this.directory = directory;
            this.converter = converter;
            this.objectDN = objectDN;
        }

        public ActionResult Execute(IEnumerable<IControl> controls)
        {
            using (var deleteTreeAdsi = directory.BindToObject(objectDN))
            {
                deleteTreeAdsi.SetControl("AllowApproval", "Confirm");
                foreach (var ctrl in controls)
                {
                    deleteTreeAdsi.SetControl(ctrl.Name, ctrl.Value);
                }
                // The controls are applied before this call, and the ID and status are read from
                // the same binding after it.
                deleteTreeAdsi.DeleteObject();
                var operationId = deleteTreeAdsi.GetControl("OperationID");
                var status = converter.ConvertFromString(deleteTreeAdsi.GetControl("OperationStatus"));
                return new ActionResult(objectDN, operationId, status);
            }
        }

        public bool Equals(DeleteTreeAction obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj.directory, directory) && Equals(obj.converter, converter) && Equals(obj.objectDN, objectDN);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(DeleteTreeAction))
                return false;
            return Equals((DeleteTreeAction)obj);
        }
    }

    /// <summary>
    /// Deprovisions by writing an attribute on the object and committing it with SetInfo rather
    /// than by issuing a delete call.
    /// </summary>
    public class DeprovisionAction : IDirectoryAction
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;
        private readonly string objectDN;

        public DeprovisionAction(IDirectory directory, IOperationStatusConverter converter, string objectDN)
        {
            this.directory = directory;
            this.converter = converter;
            this.objectDN = objectDN;
        }

        public ActionResult Execute(IEnumerable<IControl> controls)
        {
            using (var deprovisionAdsi = directory.BindToObject(objectDN))
            {
                deprovisionAdsi.SetControl("AllowApproval", "Confirm");
                foreach (var ctrl in controls)
                {
                    deprovisionAdsi.SetControl(ctrl.Name, ctrl.Value);
                }
                // The value 1 is written as is and is committed by the SetInfo call that follows.
                deprovisionAdsi.SetAttributeValue("edsvaDeprovisionType", 1);
                deprovisionAdsi.SetInfo();
                var operationId = deprovisionAdsi.GetControl("OperationID");
                var status = converter.ConvertFromString(deprovisionAdsi.GetControl("OperationStatus"));
                // The result DN is whatever control "11" returns after SetInfo, not the DN passed
                // to the constructor.
                var newDN = deprovisionAdsi.GetControl("11");
                return new ActionResult(newDN, operationId, status);
            }
        }

        public bool Equals(DeprovisionAction obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj.directory, directory) && Equals(obj.converter, converter) && Equals(obj.objectDN, objectDN);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(DeprovisionAction))
                return false;
            return Equals((DeprovisionAction)obj);
        }
    }

    /// <summary>
    /// Restores by setting a flag attribute on the object's own binding and committing it with
    /// SetInfo.
    /// </summary>
    public class RestoreAction : IDirectoryAction
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;
        private readonly string objectDN;

        public RestoreAction(IDirectory directory, IOperationStatusConverter converter, string objectDN)
        {
            this.directory = directory;
            this.converter = converter;
            this.objectDN = objectDN;
        }

        public ActionResult Execute(IEnumerable<IControl> controls)
        {
            using (var restoreAdsi = directory.BindToObject(objectDN))
            {
                restoreAdsi.SetControl("AllowApproval", "Confirm");
                foreach (var ctrl in controls)
                {
                    restoreAdsi.SetControl(ctrl.Name, ctrl.Value);
                }
                restoreAdsi.SetAttributeValue("edsvaRestoreObject", true);
                restoreAdsi.SetInfo();
                var operationId = restoreAdsi.GetControl("OperationID");
                var status = converter.ConvertFromString(restoreAdsi.GetControl("OperationStatus"));
                // If control "11" returns null, the result reports the original DN instead.
                var newDN = restoreAdsi.GetControl("11") ?? objectDN;
                return new ActionResult(newDN, operationId, status);
            }
        }

        public bool Equals(RestoreAction obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj.directory, directory) && Equals(obj.converter, converter) && Equals(obj.objectDN, objectDN);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(RestoreAction))
                return false;
            return Equals((RestoreAction)obj);
        }
    }
}
