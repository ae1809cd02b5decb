/*
 * Deletes an access template link named by Identity. BeginProcessing runs the Active Roles
 * requirement check once. Each record resolves the identity with the class name edsACE and refuses
 * predefined links with a warning. It then asks for confirmation and runs a delete action with the
 * request controls. The operation ID and status are stored in the session variables, and a pending
 * deletion produces an approval warning.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    [Cmdlet(VerbsCommon.Remove, "QARSAccessTemplateLink", SupportsShouldProcess=true)]
    public class RemoveATLinkCmdlet : AdsiConnectionBasedCmdlet
    {
        IdentityParameter _targetIdentity;

        [Parameter(Mandatory=true, Position=0, ValueFromPipeline=true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get {return _targetIdentity;}
            set {_targetIdentity = value;}
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ctrl")]
        public Hashtable Control { get; set; }


        protected override void BeginProcessing()
        {
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
        }

        protected override void ProcessRecord()
        {
            var identityResolver = GetContainer().Resolve<IIdentityDNResolver>();
            var objCacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            var classFactory =  GetContainer().Resolve<IClassFactory>();
            var actionFactory = GetContainer().Resolve<IActionFactory>();
            var sessionVariables = GetContainer().Resolve<ISessionVariables>();

            // Controls are built before resolution, so a bad Control table fails before any
            // lookup.
            var controls = GetControls(Control);
          
            var dn = identityResolver
                .GetDN(_targetIdentity.Identity, "edsACE");        

            if (dn == null)
            {
                // An identity with no DN is handed, as its raw value, to the shared
                // invalid-identity helper.
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
            }

            var cache = objCacheBuilder.FromDN(dn);
            var wrappedCache = classFactory.GetEdsTop(cache);
            // The RDN name, not the full DN, is used both in the predefined warning and as the
            // confirmation target.
            var objectName = cache.Path.DN.Name;

            // A predefined link returns before confirmation; nothing is deleted and the session
            // variables keep their previous values.
            if (wrappedCache.IsPredefined)
            {
                WriteWarning(string.Format("Object '{0}' is predefined and can't be removed.", objectName));
                return;
            }

            // Declining leaves the directory and the session variables unchanged.
            if (!ShouldProcess(objectName))
            {
                return;
            }

            var action = actionFactory.NewDeleteAction(dn);
            var actionRes = action.Execute(controls);

            // Recorded only after the delete action has executed, so later commands see this
            // deletion's operation.
            sessionVariables.LastOperationID = actionRes.OperationID;
            sessionVariables.LastOperationStatus = actionRes.OperationStatus;
            
            if (actionRes.OperationStatus == BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
            {
                var warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, dn, actionRes.OperationID);
                WriteWarning(warning);
            }
        }
    }
}
