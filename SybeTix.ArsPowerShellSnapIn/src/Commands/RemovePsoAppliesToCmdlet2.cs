/*
 * Removes accounts from the msDS-PSOAppliesTo list of a password settings object. BeginProcessing
 * runs the Windows 2008 AD-mode requirement check once per invocation. For each record, the PSO
 * identity is resolved only among msDS-PasswordSettings objects and one cache is built for it.
 * Each confirmed account DN that the PSO currently applies to is deleted from that cache, and all
 * deletions are then saved in one call. The operation ID and status go to session variables, and a
 * warning follows when approval is pending.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    /// <summary>
    /// Command to remove accounts from the list of the accounts to which a specified PSO applies.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOPasswordSettingsObjectAppliesTo", SupportsShouldProcess = true)]
    public class RemovePsoAppliesToCmdlet2 : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter targetIdentity;

        /// <summary>
        /// Password Settings Object to remove accounts from.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return targetIdentity; }
            set { targetIdentity = value; }
        }

        /// <summary>
        /// List of accounts to remove. Must be a collection of accounts.
        /// </summary>
        [Parameter(Position = 1, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        [Alias(new[] { "m" })]
        public IdentityParameter[] AppliesTo { get; set; }

        /// <summary>
        /// Set additional object processed behavior.
        /// </summary>
        [Parameter]
        [Alias(new[] { "ctrl" })]
        [ValidateNotNullOrEmpty]
        public Hashtable Control { get; set; }

        protected override void BeginProcessing()
        {
            // Runs before any record, so an environment that fails the requirement check stops the
            // cmdlet before any PSO is touched.
            GetContainer().Resolve<IRequirementsValidator>().Windows2008AdMode();
        }

        protected override void ProcessRecord()
        {
            IIdentityDNResolver resolver = GetContainer().Resolve<IIdentityDNResolver>();
            IObjectCacheBuilder cacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            IOutputObjectBuilder objectBuilder = GetContainer().Resolve<IOutputObjectBuilder>();
            ISessionVariables variables = GetContainer().Resolve<ISessionVariables>();
            BusinessLogic.Directory.Classes.IClassFactory classFactory = GetContainer().Resolve<BusinessLogic.Directory.Classes.IClassFactory>();
            IEnumerable<IControl> controls = this.GetControls(this.Control);
            // The class argument limits resolution to password settings objects, so an identity
            // naming some other kind of object yields null.
            string psoDN = resolver.GetDN(targetIdentity.Identity, "msDS-PasswordSettings");
            if (psoDN == null)
            {
                CommonExceptionHelpers.ThrowOnInvalidIdentity(targetIdentity.Value);
            }

            IObjectCache psoCache = cacheBuilder.FromDN(psoDN);
            BusinessLogic.Directory.Classes.ITopClass psoClasses = classFactory.GetTop(psoCache);
            // Every AppliesTo identity is resolved to a DN first, and the loop below works only on
            // DNs.
            IEnumerable<string> dnList = GetDNListForIdentities(AppliesTo);
            foreach (string dn in dnList)
            {
                if (ShouldProcess(dn))
                {
                    // An output object is built for every confirmed DN, whether or not the PSO
                    // applied to it.
                    WriteObject(objectBuilder.Build(dn));
                    // DNs not in the PSO's list are skipped, so a delete is issued only for values
                    // that exist.
                    if (PsoIsAppliedToObject(psoDN, dn))
                    {
                        psoCache.DeleteAttributeValue("msDS-PSOAppliesTo", dn);
                    }
                }
            }
            // A single save commits all the deletions for this record; it runs even when nothing
            // was deleted, for example when every DN was declined.
            psoCache.Save(controls);
            variables.LastOperationID = psoClasses.OperationID;
            variables.LastOperationStatus = psoClasses.OperationStatus;
            if (psoClasses.OperationStatus == BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
            {
                string warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, psoDN, psoClasses.OperationID);
                WriteWarning(warning);
            }
        }
    }
}
