/*
 * Runs after a change has been applied to an object's cache. It reads the operation identifier and
 * status from the object's Top view and stores both in the session variables. It then outputs
 * either the changed object or, for an operation pending approval, a warning that names the object
 * and the operation.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Records the change's operation in the session and writes the changed object; a change that
    /// waits for approval gives a warning instead, as the object is not changed yet.
    /// </summary>
    internal sealed class SetObjectWriter : ISetObjectWriter
    {
        private readonly IClassFactory classFactory;
        private readonly ISessionVariables sessionVars;
        private readonly IObjectFactory objectFactory;
        private readonly IHostServices hostServices;

        public SetObjectWriter(IClassFactory classFactory, ISessionVariables sessionVars, IObjectFactory objectFactory, IHostServices hostServices)
        {
            this.classFactory = classFactory;
            this.sessionVars = sessionVars;
            this.objectFactory = objectFactory;
            this.hostServices = hostServices;
        }

        public void Write(IObjectCache cache)
        {
            var top = classFactory.GetTop(cache);
            // Both values are stored before the branch, so the session holds the last operation
            // whether it completed or waits for approval.
            sessionVars.LastOperationID = top.OperationID;
            sessionVars.LastOperationStatus = top.OperationStatus;

            if (top.OperationStatus == OperationStatus.Pending)
            {
                // The object's DN fills the first placeholder and the operation ID the second.
                hostServices.WriteWarning(string.Format(StringTable.WarningOperationWasSubmittedForApproval, top.DN, top.OperationID));
            }
            else
            {
                // The output object is built from the same cache the status was read from.
                hostServices.WriteObject(objectFactory.Create(cache));
            }
        }
    }
}
