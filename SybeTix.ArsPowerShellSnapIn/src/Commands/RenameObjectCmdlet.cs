/*
 * Renames a directory object by replacing its relative distinguished name. The DN is resolved and
 * the object class read from its cache; the schema then supplies that class's naming property,
 * which is combined with NewName into the new RDN. After ShouldProcessRename confirms, a rename
 * action runs with the controls from Control, and its operation ID and status go to session
 * variables. The object is then re-read and written with those two values attached as pipeline
 * variables: from the old DN when approval is pending, and from the action's ResultDN otherwise.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using SybeTix.ArsPowerShellSnapIn.Utility;
using IControl = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.IControl;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    /// <summary>
    /// Rename object command. This cmdlet changes the common name (CN) of 
    /// the account or group name (depending on the object class).
    /// </summary>
    [Cmdlet(VerbsCommon.Rename, "MELLEZOObject", SupportsShouldProcess = true)]
    public class RenameObjectCmdlet : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _targetIdentity;
        private string _newName;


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
        /// New common name (RDN) for the object.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias(new[] { "to" })]
        public string NewName
        {
            get { return _newName; }
            set { _newName = value; }
        }

        /// <summary>
        /// Set additional object processed behavior.
        /// </summary>
        [Alias(new[] { "ctrl" })]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public Hashtable Control { get; set; }


        protected override void ProcessRecord()
        {
            var resolver = GetContainer().Resolve<IIdentityDNResolver>();
            var cacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            var classFactory = GetContainer().Resolve<IClassFactory>();
            var actionFactory = GetContainer().Resolve<IActionFactory>();
            var variables = GetContainer().Resolve<ISessionVariables>();
            var objectBuilder = GetContainer().Resolve<IObjectFactory>();
            var schema = GetContainer().Resolve<ISchema>();

            IEnumerable<IControl> managementControls = this.GetControls(this.Control);

            string itemDN = resolver.GetDN(_targetIdentity.Identity);

            if (itemDN == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }
            IObjectCache cache = cacheBuilder.FromDN(itemDN);
            ITopClass classes = classFactory.GetTop(cache);

            // The attribute used in the RDN comes from the schema entry for the object's class
            // rather than being fixed, so each class is renamed through its own naming attribute.
            var namingproperty = schema.GetClass(classes.ObjectClass).NamingProperty;
            var newDN = DistinguishedName.CreateRDN(namingproperty, _newName);

            // The confirmation shows the class, the current DN and the new RDN together.
            if (!ShouldProcessRename(classes.ObjectClass, itemDN, newDN.ToString()))
            {
                return;
            }
            IDirectoryAction action = actionFactory.NewRenameAction(itemDN, newDN.ToString());
            ActionResult actionResult = action.Execute(managementControls);

            variables.LastOperationID = actionResult.OperationID;
            variables.LastOperationStatus = actionResult.OperationStatus;
            if (actionResult.OperationStatus == BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
            {
                // When approval is pending, the object is re-read at its original DN below,
                // because the output is read from itemDN rather than from ResultDN.
                string warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, itemDN, actionResult.OperationID);
                WriteWarning(warning);
                var pipelineVars = new Dictionary<string, object> { { "psvaOperationID", actionResult.OperationID }, { "psvaOperationStatus", actionResult.OperationStatus } };
                // The operation ID and status travel with the re-read object as pipeline
                // variables, so later pipeline commands can read them from the output object.
                IObjectCache resultCache = cacheBuilder.FromDN(itemDN, pipelineVars);
                WriteObject(objectBuilder.Create(resultCache));
            }
            else
            {
                var pipelineVars = new Dictionary<string, object> { { "psvaOperationID", actionResult.OperationID }, { "psvaOperationStatus", actionResult.OperationStatus } };
                // Otherwise the object is re-read from ResultDN, the DN reported by the rename
                // action.
                IObjectCache resultCache = cacheBuilder.FromDN(actionResult.ResultDN, pipelineVars);
                WriteObject(objectBuilder.Create(resultCache));
            }
        }
    }
}
