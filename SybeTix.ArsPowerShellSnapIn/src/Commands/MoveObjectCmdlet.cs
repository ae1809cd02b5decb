/*
 * Defines a PowerShell cmdlet that moves a directory object under a new parent container through
 * the directory action layer, honouring -WhatIf and -Confirm. Each record resolves both identities
 * to distinguished names, asks ShouldProcess with the object's class, runs a move action with any
 * controls the caller supplied, and records the operation ID and status in session variables. The
 * object it outputs depends on whether the move finished or is waiting for approval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;
using System.Security.Principal;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    [Cmdlet(VerbsCommon.Move, "MELLEZOObject", SupportsShouldProcess = true)]
    public class MoveObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Fields

        private IdentityParameter _targetIdentity;
        private IdentityParameter _newParentContainer;

        #endregion

        #region Parameters

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, Position = 0, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get { return _targetIdentity; }
            set { _targetIdentity = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory=true, ValueFromPipelineByPropertyName = true)]
        [Alias("to")]
        public IdentityParameter NewParentContainer
        {
            get { return _newParentContainer; }
            set { _newParentContainer = value; }
        }


        /// <summary>
        /// Optional controls passed to the move action; GetControls turns the hashtable into
        /// IControl instances before any DN is resolved.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter]
        [Alias("ctrl")]
        public Hashtable Control { get; set; }

        #endregion

        #region ProcessRecord

        protected override void ProcessRecord()
        {
            // Services are resolved from the container again on every record rather than cached
            // between records.
            IIdentityDNResolver dnResolver = GetContainer().Resolve<IIdentityDNResolver>();
            IObjectCacheBuilder cacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            IClassFactory classFactory = GetContainer().Resolve<IClassFactory>();
            IActionFactory actionFactory = GetContainer().Resolve<IActionFactory>();
            ISessionVariables sessionVariables = GetContainer().Resolve<ISessionVariables>();
            IObjectFactory objectFactory = GetContainer().Resolve<IObjectFactory>();

            IEnumerable<BusinessLogic.Directory.IControl> controls = GetControls(Control);

            string targetDn = dnResolver.GetDN(_targetIdentity.Identity);

            // A null DN means the identity did not resolve; the helper is given the raw value the
            // user typed so the message shows it.
            if (targetDn == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }

            string newParentDn = dnResolver.GetDN(_newParentContainer.Identity);

            if (newParentDn == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_newParentContainer.Value);
            }

            IObjectCache opCache = cacheBuilder.FromDN(targetDn);
            // The object's class is read only so that the ShouldProcess prompt can name the kind
            // of object being moved.
            ITopClass opClass = classFactory.GetTop(opCache);

            // Under -WhatIf, or when the user declines -Confirm, the record ends here without any
            // action being created.
            if (!ShouldProcessMove(opClass.ObjectClass, targetDn, newParentDn))
            {
                return;
            }

            IDirectoryAction action = actionFactory.NewMoveAction(targetDn, newParentDn);

            ActionResult moveToResult = action.Execute(controls);

            // The last operation's ID and status are kept in session variables so later commands
            // in the session can refer to them.
            sessionVariables.LastOperationID = moveToResult.OperationID;
            sessionVariables.LastOperationStatus = moveToResult.OperationStatus;

            // A pending move has not happened yet, so the output object is built from the original
            // targetDn; a completed move is built from ResultDN, the object's new location.
            if (moveToResult.OperationStatus == OperationStatus.Pending)
            {
                String warningMessage = String.Format(
                    StringTable.WarningOperationWasSubmittedForApproval,
                    targetDn, moveToResult.OperationID);

                WriteWarning(warningMessage);
                
                // These entries are stored in the object cache alongside the directory data, so
                // the output object carries the operation ID and status.
                var cacheData = new Dictionary<string, object>()
                    {
                        { "psvaOperationID", moveToResult.OperationID },
                        { "psvaOperationStatus", moveToResult.OperationStatus }                  
                    };

                IObjectCache targetCache = cacheBuilder.FromDN(targetDn, cacheData);

                WriteObject(objectFactory.Create(targetCache));
            }
            else
            {
                var cacheData = new Dictionary<string, object>()
                    {
                        { "psvaOperationID", moveToResult.OperationID },
                        { "psvaOperationStatus", moveToResult.OperationStatus }                  
                    };

                IObjectCache resultCache = cacheBuilder.FromDN(moveToResult.ResultDN, cacheData);

                WriteObject(objectFactory.Create(resultCache));
            }
        }

        #endregion    
    }
}
