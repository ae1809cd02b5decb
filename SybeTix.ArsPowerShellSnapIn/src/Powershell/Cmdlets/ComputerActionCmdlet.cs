/*
 * Maps enable, disable and reset actions on computer accounts onto the shared "Object.Set"
 * command. A common base keeps the target identity per pipeline record and an optional control
 * table in the shared parameter set, and each derived cmdlet only adds its action entry before the
 * set is handed over. BeginProcessing passes the set once, ProcessRecord passes each record and
 * EndProcessing ends the run, with the command resolved by name at every stage.
 */
using System;
using System.Collections;
using System.Management.Automation;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Q = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterId;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Carries no Cmdlet attribute, so it serves only as the shared base of the three action
    /// cmdlets.
    /// </summary>
    public class ComputerActionCmdlet : ConnectionAwareCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                // An empty entry yields null rather than a failed cast.
                ParameterValue value = Record.Get(Q.TargetIdentity);
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }
            set { Record.Set(Q.TargetIdentity, value); }
        }
        [Parameter]
        [Alias("ctrl")]
        [ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            set { Parameters.Set(Q.Control, value); }
        }
        protected override void BeginProcessing()
        {
            // Set after binding, so it replaces any Type already in the set.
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

    [Cmdlet(VerbsLifecycle.Enable, "MELLEZOComputer", SupportsShouldProcess = true)]
    public class EnableComputerCmdlet : ComputerActionCmdlet
    {
        protected override void BeginProcessing()
        {
            // Must come before the base call, which passes Parameters on; if it were added
            // afterwards, the command would never see it.
            Parameters.Set(Q.Enable, new SwitchParameter(true));
            base.BeginProcessing();
        }
    }

    [Cmdlet(VerbsLifecycle.Disable, "MELLEZOComputer", SupportsShouldProcess = true)]
    public class DisableComputerCmdlet : ComputerActionCmdlet
    {
        protected override void BeginProcessing()
        {
            Parameters.Set(Q.Disable, new SwitchParameter(true));
            base.BeginProcessing();
        }
    }

    [Cmdlet(VerbsCommon.Reset, "MELLEZOComputer", SupportsShouldProcess = true)]
    public class ResetComputerCmdlet : ComputerActionCmdlet
    {
        protected override void BeginProcessing()
        {
            Parameters.Set(Q.ResetComputerAccount, string.Empty);
            base.BeginProcessing();
        }
    }
}
