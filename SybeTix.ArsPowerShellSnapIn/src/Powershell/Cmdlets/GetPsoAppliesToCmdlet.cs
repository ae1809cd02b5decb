/*
 * Implements Get-MELLEZOPasswordSettingsObjectAppliesTo. The mandatory Identity is rebound into
 * Record for each pipeline object, and the Type filter goes into Parameters. BeginProcessing
 * passes Parameters to a new GetPsoAppliesToCommand, and ProcessRecord then forwards each Record
 * to it.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet("Get", "MELLEZOPasswordSettingsObjectAppliesTo")]
    public class GetPsoAppliesToCmdlet : BaseGetCmdlet
    {
        private GetPsoAppliesToCommand _command;

        /// <summary>
        /// Redeclared with new only to make Identity mandatory; it stores into the same Record slot
        /// as the base property.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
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

        [Alias("ty")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string Type
        {
            set 
            {
                Parameters.Set(ParameterId.Type, value);
            }
        }

        /// <summary>
        /// Must run before ProcessRecord, which dereferences _command.
        /// </summary>
        protected override void BeginProcessing()
        {
            _command = new GetPsoAppliesToCommand(GetEnvironment(), Parameters);
            _command.BeginProcessing();
        }

        protected override void ProcessRecord()
        {
            _command.ProcessRecord(Record);
        }
    }
}
