/*
 * Sets properties on any directory object through the "Object.Set" command without fixing a type,
 * so the set collected by the base class is passed on as bound. Each piped Identity is held in
 * Record and handed over in ProcessRecord, after BeginProcessing has passed the shared set once.
 */
using System.Management.Automation;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Q = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterId;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Set, "MELLEZOObject", SupportsShouldProcess = true)]
    public class SetObjectCmdlet : SetObjectBaseCmdlet
    {
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                ParameterValue value = Record.Get(Q.TargetIdentity);
                // Returns null when the current record holds no identity.
                return value.IsEmpty ? null : (IdentityParameter)value.Value;
            }
            set { Record.Set(Q.TargetIdentity, value); }
        }

        protected override void BeginProcessing()
        {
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
