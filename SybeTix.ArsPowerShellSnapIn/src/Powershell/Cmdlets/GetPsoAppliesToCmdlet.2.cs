/*
 * Gets what a password settings object applies to by delegating to the
 * "PasswordSettingsObject.AppliesTo.Get" command. Values are kept in two stores. Type goes into
 * Parameters, which is passed once in BeginProcessing. Identity goes into Record, which PowerShell
 * can rebind from each pipeline input before ProcessRecord hands it to the command. EndProcessing
 * then closes the command.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet( VerbsCommon.Get, "MELLEZOPasswordSettingsObjectAppliesTo" )]
    public class GetPsoAppliesToCmdlet : BaseGetCmdlet
    {
        #region Parameters
        [Parameter( Mandatory = true, Position = 0,
            ValueFromPipeline = true, ValueFromPipelineByPropertyName = true )]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get
            {
                // Identity is read from Record, not Parameters, so each pipeline input brings its
                // own target.
                ParameterValue value = Record.Get( ParameterId.TargetIdentity );
                // An empty slot yields null instead of throwing on the cast.
                return (value.IsEmpty == true) ? null : (IdentityParameter)value.Value;
            }
            set
            {
                Record.Set( ParameterId.TargetIdentity, value );
            }
        }
        #endregion

        #region Optional parameters

        [Parameter]
        [Alias( "ty")]
        [ValidateNotNullOrEmpty]
        public string Type
        {
            set
            {
                // Applies to the whole invocation because it is stored in Parameters, not in the
                // per-record Record.
                Parameters.Set( ParameterId.Type, value );
            }
        }
        #endregion

        #region Overriding of cmdlet processing

        protected override void BeginProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "PasswordSettingsObject.AppliesTo.Get" );
            command.BeginProcessing( Parameters );
        }


        protected override void ProcessRecord()
        {
            // Resolved by the same name as in BeginProcessing, so the record goes to the command
            // registered under that name.
            ICommand command = GetContainer().Resolve<ICommand>( "PasswordSettingsObject.AppliesTo.Get" );
            command.ProcessRecord( Record );
        }


        protected override void EndProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "PasswordSettingsObject.AppliesTo.Get" );
            command.EndProcessing();
        }
        #endregion
    }
}
