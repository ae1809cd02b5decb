/*
 * Updates a computer account through the "Object.Set" command, adding secondary owner changes and
 * the delegation flag to the parameters collected by the base class. Bound options go into the
 * shared parameter set and each piped Identity goes into Record. The set is handed over once in
 * BeginProcessing, and each record is handed over in ProcessRecord.
 */
using System;
using System.Management.Automation;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using Q = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterId;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Set, "MELLEZOComputer", SupportsShouldProcess = true)]
    public class SetComputerCmdlet : SetComputerBaseCmdlet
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
        public UpdateIdentityParameter[] SecondaryOwner
        {
            set { Parameters.Set(Q.SecondaryOwner, value); }
        }

        [Parameter]
        public bool TrustForDelegation
        {
            // A plain bool rather than a switch, so callers must write -TrustForDelegation $true
            // or $false; the setter runs only when the parameter is given.
            set { Parameters.Set(Q.TrustForDelegation, value); }
        }

        protected override void BeginProcessing()
        {
            // Written after binding, so it replaces any Type already in the set before the set is
            // passed on.
            Parameters.Set(Q.Type, new[] { "computer" });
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
