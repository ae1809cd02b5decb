/*
 * Runs a management history operation search through the "Operation.Search" command. Filter
 * setters write into the shared Parameters during binding, and BeginProcessing hands that set to
 * the command once. TargetObject is written into Record, which goes to the command on each
 * ProcessRecord call. EndProcessing then lets the command finish. The three stages must run in
 * that order against the same command key.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    /// <summary>
    /// Searches management history for operations through the "Operation.Search" command.
    /// </summary>
    [Cmdlet( VerbsCommon.Get, "QARSOperation" )]
    public class GetOperationCmdlet : ConnectionAwareCmdlet
    {
        #region Parameters

        /// <summary>
        /// TargetObject is the only pipeline-bound input, so it goes into Record and is sent on
        /// each ProcessRecord call; every other filter is fixed for the run.
        /// </summary>
        [Parameter( Position = 0, ValueFromPipeline = true )]
        [ValidateNotNull]
        public IdentityParameter[] TargetObject
        {
            get
            {
                // An empty slot reads back as null rather than as an empty array.
                ParameterValue value = Record.Get( ParameterId.TargetObject );
                return (value.IsEmpty == true) ? null : (IdentityParameter[])value.Value;
            }
            set
            {
                // A single piped identity is converted by PowerShell into a one-element array
                // before this setter runs.
                Record.Set( ParameterId.TargetObject, value );
            }
        }
        #endregion

        #region Optional parameters

        /// <summary>
        /// On an array, ValidateNotNullOrEmpty rejects a null array, an empty array, and any null
        /// or empty element before the setter is reached.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] OperationID
        {
            set
            {
                Parameters.Set( ParameterId.OperationID, value );
            }
        }


        /// <summary>
        /// Initiated and Completed each have After, Before, On and Recently variants stored under
        /// separate ids; how overlapping ranges combine is up to the search command.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter InitiatedAfter
        {
            set
            {
                Parameters.Set( ParameterId.InitiatedAfter, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter InitiatedBefore
        {
            set
            {
                Parameters.Set( ParameterId.InitiatedBefore, value );
            }
        }


        /// <summary>
        /// Typed as DayParameter, unlike the After and Before variants, so the argument is
        /// converted to that type during binding and fails there if it cannot be.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public DayParameter InitiatedOn
        {
            set
            {
                Parameters.Set( ParameterId.InitiatedOn, value );
            }
        }


        /// <summary>
        /// Holds a RelativeDateTimeParameter, a third kind of value beside the fixed-time and day
        /// variants.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter InitiatedRecently
        {
            set
            {
                Parameters.Set( ParameterId.InitiatedRecently, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CompletedAfter
        {
            set
            {
                Parameters.Set( ParameterId.CompletedAfter, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CompletedBefore
        {
            set
            {
                Parameters.Set( ParameterId.CompletedBefore, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public DayParameter CompletedOn
        {
            set
            {
                Parameters.Set( ParameterId.CompletedOn, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter CompletedRecently
        {
            set
            {
                Parameters.Set( ParameterId.CompletedRecently, value );
            }
        }


        /// <summary>
        /// There is no validation attribute here, so an explicit $null is stored as it stands.
        /// Names that are not members of OperationType fail when PowerShell converts them to the
        /// enum.
        /// </summary>
        [Parameter]
        public OperationType[] OperationType
        {
            set
            {
                Parameters.Set( ParameterId.OperationType, value );
            }
        }


        /// <summary>
        /// Binds the same way as OperationType: enum conversion at binding, and no null check.
        /// </summary>
        [Parameter]
        public OperationStatus[] OperationStatus
        {
            set
            {
                Parameters.Set( ParameterId.OperationStatus, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] InitiatedBy
        {
            set
            {
                Parameters.Set( ParameterId.InitiatedBy, value );
            }
        }


        /// <summary>
        /// This is stored as the SwitchParameter itself, not cast to bool. An explicit
        /// -InitiatedByMe:$false still sets the id, so the presence of the id alone does not mean
        /// true.
        /// </summary>
        [Parameter]
        public SwitchParameter InitiatedByMe
        {
            set
            {
                Parameters.Set( ParameterId.InitiatedByMe, value );
            }
        }


        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] TargetObjectType
        {
            set
            {
                Parameters.Set( ParameterId.TargetObjectType, value );
            }
        }


        /// <summary>
        /// ParentContainer is stored under the Parent id.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] ParentContainer
        {
            set
            {
                Parameters.Set( ParameterId.Parent, value );
            }
        }


        /// <summary>
        /// ValidateNotNull refuses $null but accepts an empty hashtable, which is stored as given.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public Hashtable AttributesChanges
        {
            set
            {
                Parameters.Set( ParameterId.AttributesChanges, value );
            }
        }


        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] ChangedAttributes
        {
            set
            {
                // This value is stored under the AttributesModified id, which is separate from the
                // AttributesChanges id used by the hashtable parameter.
                Parameters.Set( ParameterId.AttributesModified, value );
            }
        }


        /// <summary>
        /// SizeLimit is passed through unchecked; the search command decides what zero or negative
        /// values mean.
        /// </summary>
        [Parameter]
        [Alias( "sl" )]
        public int SizeLimit
        {
            set
            {
                // The setter runs only when the parameter is given. An omitted SizeLimit leaves
                // the id unset, while an explicit 0 stores 0.
                Parameters.Set( ParameterId.SizeLimit, value );
            }
        }
        #endregion

        #region Overriding of cmdlet processing

        protected override void BeginProcessing()
        {
            // The same command key is resolved in all three stages; they must stay in step.
            ICommand command = GetContainer().Resolve<ICommand>( "Operation.Search" );
            command.BeginProcessing( Parameters );
        }


        protected override void ProcessRecord()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Operation.Search" );
            // PowerShell calls this once per piped input. With no pipeline input it is called
            // once, and Record then holds only a positional TargetObject or nothing.
            command.ProcessRecord( Record );
        }


        protected override void EndProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Operation.Search" );
            // PowerShell calls this once after all records on normal completion. It is not reached
            // when a terminating error stops the pipeline.
            command.EndProcessing();
        }
        #endregion
    }
}
