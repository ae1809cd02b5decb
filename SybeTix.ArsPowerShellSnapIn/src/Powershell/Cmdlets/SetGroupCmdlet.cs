/*
 * Updates a group through the "Object.Set" command with the type fixed to group. Keywords, Member
 * and SecondaryOwner take arrays of update entries and are stored as given in the shared parameter
 * set, while each piped Identity goes into Record. BeginProcessing hands over the set once,
 * ProcessRecord hands over each record, and EndProcessing ends the run.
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
    [Cmdlet(VerbsCommon.Set, "MELLEZOGroup", SupportsShouldProcess = true)]
    public class SetGroupCmdlet : SetGroupBaseCmdlet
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
        public UpdateStringParameter[] Keywords
        {
            set { Parameters.Set(Q.Keywords, value); }
        }

        [Parameter]
        public UpdateIdentityParameter[] Member
        {
            // The whole array is stored as one value, and how each entry changes membership is
            // left to the command.
            set { Parameters.Set(Q.Member, value); }
        }

        [Parameter]
        public UpdateIdentityParameter[] SecondaryOwner
        {
            set { Parameters.Set(Q.SecondaryOwner, value); }
        }

        protected override void BeginProcessing()
        {
            // Fixed after binding, so the command always treats the target as a group, replacing
            // any Type already in the set.
            Parameters.Set(Q.Type, new[] { "group" });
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
