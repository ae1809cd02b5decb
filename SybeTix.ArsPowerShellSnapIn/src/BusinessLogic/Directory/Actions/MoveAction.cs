using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions
{
    /// <summary>
    /// Moves an object into another container, keeping its RDN. The move is issued on the new
    /// container, which carries the controls and reports the operation.
    /// </summary>
    public class MoveAction : IDirectoryAction
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;
        private readonly string objectDN;
        private readonly string newContainerDN;

        public MoveAction(IDirectory directory, IOperationStatusConverter converter, string objectDN, string newContainerDN)
        {
            this.directory = directory;
            this.converter = converter;
            this.objectDN = objectDN;
            this.newContainerDN = newContainerDN;
        }

        public ActionResult Execute(IEnumerable<IControl> controls)
        {
            using (var containerAdsi = directory.BindToObject(newContainerDN))
            {
                containerAdsi.SetControl("AllowApproval", "Confirm");
                foreach (var ctrl in controls)
                {
                    containerAdsi.SetControl(ctrl.Name, ctrl.Value);
                }
                using (var movedAdsi = containerAdsi.Move(directory.GetAdsPath(objectDN)))
                {
                    var operationId = containerAdsi.GetControl("OperationID");
                    var status = converter.ConvertFromString(containerAdsi.GetControl("OperationStatus"));
                    // The DN as the directory writes it; without a moved object, the RDN under the
                    // new container.
                    var newDN = movedAdsi != null
                        ? AdsPath.GetDN(movedAdsi.Path)
                        : new DistinguishedName(objectDN).RDN + "," + newContainerDN;
                    return new ActionResult(newDN, operationId, status);
                }
            }
        }
    }

    /// <summary>
    /// Gives an object a new RDN in the same container. The rename is issued on the parent, which
    /// carries the controls and reports the operation.
    /// </summary>
    public class RenameAction : IDirectoryAction
    {
        private readonly IDirectory directory;
        private readonly IOperationStatusConverter converter;
        private readonly string objectDN;
        private readonly string newRDN;

        public RenameAction(IDirectory directory, IOperationStatusConverter converter, string objectDN, string newRDN)
        {
            this.directory = directory;
            this.converter = converter;
            this.objectDN = objectDN;
            this.newRDN = newRDN;
        }

        public ActionResult Execute(IEnumerable<IControl> controls)
        {
            var parentDN = new DistinguishedName(objectDN).ParentDN;
            using (var parentAdsi = directory.BindToObject(parentDN))
            {
                parentAdsi.SetControl("AllowApproval", "Confirm");
                foreach (var ctrl in controls)
                {
                    parentAdsi.SetControl(ctrl.Name, ctrl.Value);
                }
                using (var renamedAdsi = parentAdsi.Rename(directory.GetAdsPath(objectDN), newRDN))
                {
                    var operationId = parentAdsi.GetControl("OperationID");
                    var status = converter.ConvertFromString(parentAdsi.GetControl("OperationStatus"));
                    var newDN = renamedAdsi != null ? AdsPath.GetDN(renamedAdsi.Path) : newRDN + "," + parentDN;
                    return new ActionResult(newDN, operationId, status);
                }
            }
        }
    }
}
