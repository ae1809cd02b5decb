/*
 * Enables, disables and unlocks users through the shared "Object.Set" command. A common base binds
 * each piped identity into Record and an optional control hashtable into Parameters, sets the
 * object type to user and drives the command's begin, per-record and end phases. Each concrete
 * cmdlet only adds its own action switch to Parameters before the base starts the command.
 */
using Microsoft.Practices.Unity;
using System;
using System.Collections;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// No Cmdlet attribute is applied here, so of these classes PowerShell exposes only the three
    /// subclasses below as commands.
    /// </summary>
    public class UserActionCmdlet : ConnectionAwareCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true), ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                ParameterValue result = Record.Get(ParameterId.TargetIdentity);
                return !result.IsEmpty ? (IdentityParameter)result.Value : null;
            }
            set { Record.Set(ParameterId.TargetIdentity, value); }
        }

        [Parameter, Alias("ctrl"), ValidateNotNullOrEmpty]
        public Hashtable Control
        {
            set { Parameters.Set(ParameterId.Control, value); }
        }   
        
        protected override void BeginProcessing()
        {
            Parameters.Set(ParameterId.Type, new[] { "user" });

            GetContainer().Resolve<ICommand>("Object.Set").BeginProcessing(Parameters);
        }
        
        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Set").ProcessRecord(Record);
        }
        
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Set").EndProcessing();
        }   
    }

    [Cmdlet(VerbsLifecycle.Enable, "MELLEZOUser", SupportsShouldProcess = true)]
    public class EnableUserCmdlet : UserActionCmdlet
    {
        protected override void BeginProcessing()
        {
            // The switch must be stored before base.BeginProcessing, because the base hands
            // Parameters to the command at that point.
            Parameters.Set(ParameterId.Enable, new SwitchParameter(true));
            base.BeginProcessing();
        }
    }
   
    [Cmdlet(VerbsLifecycle.Disable, "MELLEZOUser", SupportsShouldProcess = true)]
    public class DisableUserCmdlet : UserActionCmdlet
    {
        protected override void BeginProcessing()
        {
            // Same order as enabling, with the Disable key instead.
            Parameters.Set(ParameterId.Disable, new SwitchParameter(true));
            base.BeginProcessing();
        }
    }

    [Cmdlet(VerbsCommon.Unlock, "MELLEZOUser", SupportsShouldProcess = true)]
    public class UnlockUserCmdlet : UserActionCmdlet
    {
        protected override void BeginProcessing()
        {
            // Unlock follows the same pattern: flag first, then the base call.
            Parameters.Set(ParameterId.Unlock, new SwitchParameter(true));
            base.BeginProcessing();
        }
    }
}
