/*
 * Changes an existing access template link by routing it through the generic "Object.Set" command
 * with the type fixed to edsACE. The link is picked per pipeline record by Identity, while
 * AccessTemplate, Trustee and Enabled go into the shared parameter set. BeginProcessing first
 * checks the server requirement and then passes the set on; ProcessRecord passes each record, and
 * EndProcessing ends the run.
 */
using System;
using System.Management.Automation;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Q = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterId;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Set, "QARSAccessTemplateLink", SupportsShouldProcess = true)]
    public class SetATLinkCmdlet : SetATLinkBaseCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                ParameterValue value = Record.Get(Q.TargetIdentity);
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }
            set { Record.Set(Q.TargetIdentity, value); }
        }
        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter AccessTemplate
        {
            set { Parameters.Set(Q.ATLinkAccessTemplate, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Trustee
        {
            set { Parameters.Set(Q.ATLinkTrustee, value); }
        }

        [Parameter]
        public SwitchParameter Enabled
        {
            // Only an explicitly given switch reaches the set: -Enabled:$false stores a false
            // value, while leaving it out stores nothing.
            set { Parameters.Set(Q.LinkEnabled, value); }
        }

        protected override void BeginProcessing()
        {
            // The requirement check comes first and its return value is ignored, so only an
            // exception from it keeps the command from starting.
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
            Parameters.Set(Q.Type, new[] { "edsACE" });
            var cmd = GetContainer().Resolve<ICommand>("Object.Set");
            cmd.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Set");
            cmd.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Set");
            cmd.EndProcessing();
        }
    }
}
