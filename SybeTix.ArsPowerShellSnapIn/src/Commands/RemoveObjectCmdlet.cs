/*
 * Deletes one directory object per pipeline record, or the object and its subtree when DeleteTree
 * is set. Each identity is resolved to a DN, passed through ShouldProcess, and then confirmed with
 * ShouldContinue unless Force is set or an earlier Yes to All was given. An object that is not yet
 * marked deleted gets an ordinary delete action; an already deleted one gets a permanent delete
 * built from the restore services and its cache. The action runs with the controls from Control,
 * its operation ID and status go to session variables, a pending approval produces a warning, and
 * nothing is written to the output.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.RestoreDeleted;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    /// <summary>
    /// Remove domain object
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOObject", SupportsShouldProcess = true)]
    public class RemoveObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _targetIdentity;
        private bool _deleteTree;

        /// <summary>
        /// Backs the Force switch and, when set, bypasses the ShouldContinue prompt; it does not
        /// bypass ShouldProcess.
        /// </summary>
        protected bool force = false;
        /// <summary>
        /// yesToAll and noToAll are passed by ref to ShouldContinue and live on the cmdlet
        /// instance, so a Yes to All or No to All answer carries over to later records in the same
        /// invocation.
        /// </summary>
        protected bool yesToAll = false;
        protected bool noToAll = false;

        /// <summary>
        /// The target object to process.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        /// <summary>
        /// The flag to delete subtree.
        /// </summary>
        [Parameter]
        [Alias(new[] { "dt" })]
        public SwitchParameter DeleteTree
        {
            get { return _deleteTree; }
            set { _deleteTree = value; }
        }

        /// <summary>
        /// Enforce object deletion.
        /// </summary>
        [Parameter]
        public SwitchParameter Force
        {
            get { return force; }
            set { force = value; }
        }

        /// <summary>
        /// Set additional object processed behavior.
        /// </summary>
        [Parameter]
        [Alias(new[] { "ctrl" })]
        [ValidateNotNullOrEmpty]
        public Hashtable Control { get; set; }


        protected override void ProcessRecord()
        {
            var resolver = GetContainer().Resolve<IIdentityDNResolver>();
            var actionFactory = GetContainer().Resolve<IActionFactory>();
            var variables = GetContainer().Resolve<ISessionVariables>();
            IObjectCacheBuilder cacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            IClassFactory classFactory = GetContainer().Resolve<IClassFactory>();
            IRestoreServices restoreServices = GetContainer().Resolve<IRestoreServices>();
            IEnumerable<IControl> controls = this.GetControls(this.Control);

            string itemDN = resolver.GetDN(_targetIdentity.Identity);

            // An identity that resolves to no DN is handed to the invalid-identity helper before
            // any prompt or directory read.
            if (itemDN == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }

            if (!ShouldProcess(itemDN))
            {
                return;
            }

            string message = string.Format("Are you sure you want to delete this object{0}: {1}?", _deleteTree ? " and its children" : string.Empty, itemDN);
            // If noToAll was set earlier, every later record returns at once without asking;
            // yesToAll or Force skip the question; otherwise the user is asked, and the answer may
            // set either flag for the next records.
            if (noToAll || (!yesToAll && !force && !ShouldContinue(message, "Warning!", ref yesToAll, ref noToAll)))
                return;

            IObjectCache cache = cacheBuilder.FromDN(itemDN);
            ITopClass classes = classFactory.GetTop(cache);
            IDirectoryAction action;
            // IsDeleted picks the action family, and DeleteTree then picks single object versus
            // subtree within it, giving four possible actions.
            if (!classes.IsDeleted)
            {
                action = _deleteTree
                    ? actionFactory.NewDeleteTreeAction(itemDN)
                    : actionFactory.NewDeleteAction(itemDN);
            }
            else
            {
                action = _deleteTree
                        ? actionFactory.NewPermanentDeleteTreeAction(restoreServices, cache)
                        : actionFactory.NewPermanentDeleteAction(restoreServices, cache);
            }
            // The outcome is reported only through session variables and a possible warning; no
            // object is written for a deleted item.
            ActionResult actionResult = action.Execute(controls);

            variables.LastOperationID = actionResult.OperationID;
            variables.LastOperationStatus = actionResult.OperationStatus;
            if (actionResult.OperationStatus == BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
            {
                string warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, itemDN, actionResult.OperationID);
                WriteWarning(warning);
            }
        }
    }
}
