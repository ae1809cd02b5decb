/*
 * Implements Get-MELLEZOMemberOf in the same way: the options and the Indirect switch collect in
 * Parameters for a GetMemberOfCommand created in BeginProcessing. Each ProcessRecord then forwards
 * the current Record, which holds the mandatory Identity.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet ( VerbsCommon.Get, "MELLEZOMemberOf" )]
    public class GetMemberOfCmdlet : BaseGetCmdlet
    {
        private GetMemberOfCommand _command;

        /// <summary>
        /// Hides the base Identity with new so that it can be mandatory. It keeps pipeline binding
        /// by value and by property name, and it uses the same Record slot.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter (Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public new IdentityParameter Identity
        {
            get
            {
                ParameterValue value = Record.Get(ParameterId.Identity);
                return (!value.IsEmpty ? (IdentityParameter) value.Value : null);
            }

            set
            {
                Record.Set(ParameterId.Identity, value);
            }
        }

        /// <summary>
        /// Stored under ParameterId.Nested, the same id that GetGroupMemberCmdlet uses for its
        /// Indirect switch.
        /// </summary>
        [Alias("Nested")]
        [Parameter]
        public SwitchParameter Indirect
        {
            set
            {
                Parameters.Set(ParameterId.Nested, value);
            }
        }

        protected override void BeginProcessing()
        {
            _command = new GetMemberOfCommand(GetEnvironment(), Parameters);
            _command.BeginProcessing();
        }

        protected override void ProcessRecord()
        {
            _command.ProcessRecord(Record);
        }
    }
}
