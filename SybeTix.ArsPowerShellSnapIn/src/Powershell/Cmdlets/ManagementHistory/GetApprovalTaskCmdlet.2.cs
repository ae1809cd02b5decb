/*
 * Collects approval-task search filters from PowerShell parameters and forwards them to a search
 * command taken from the dependency container. Each write-only property only stores its bound
 * value in the inherited Parameters collection under a ParameterId, so beyond the PowerShell
 * validation attributes nothing is checked or combined here. BeginProcessing adds the fixed
 * approval task type and hands the whole collection to the command registered as "Task.Search".
 * ProcessRecord then forwards Record, and EndProcessing closes the run. Each stage resolves
 * "Task.Search" anew, so whether the three calls reach one object depends on how the container
 * registers that name.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    /// <summary>
    /// Searches management history for approval tasks; per-run filters go into Parameters and reach
    /// the "Task.Search" command once, in BeginProcessing.
    /// </summary>
    [Cmdlet( VerbsCommon.Get, "QARSApprovalTask" )]
    public class GetApprovalTaskCmdlet : ConnectionAwareCmdlet
    {
        #region Optional parameters

        /// <summary>
        /// PowerShell binds by calling the setter, so a property the user omits never reaches
        /// Parameters. ValidateNotNullOrEmpty rejects null, an empty array or an empty string
        /// element before the setter runs.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] TaskID
        {
            set
            {
                Parameters.Set( ParameterId.TaskID, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public OperationIdentityParameter[] Operation
        {
            set
            {
                Parameters.Set( ParameterId.Operation, value );
            }
        }


        /// <summary>
        /// The property name and its key differ: workflow instances are stored under
        /// ParameterId.WorkflowTaskID, and that is the key the search command sees them under.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public WorkflowInstanceParameter[] WorkflowInstance
        {
            set
            {
                Parameters.Set( ParameterId.WorkflowTaskID, value );
            }
        }


        /// <summary>
        /// The After, Before, On and Recently filters for creation and completion are stored under
        /// separate ids; combining them is up to the search command.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CreatedAfter
        {
            set
            {
                Parameters.Set( ParameterId.CreatedAfter, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CreatedBefore
        {
            set
            {
                Parameters.Set( ParameterId.CreatedBefore, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public DayParameter CreatedOn
        {
            set
            {
                Parameters.Set( ParameterId.CreatedOn, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter CreatedRecently
        {
            set
            {
                Parameters.Set( ParameterId.CreatedRecently, value );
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
        /// Unlike most filters here it has no validation attribute, so an explicit $null binds and
        /// is stored as given.
        /// </summary>
        [Parameter]
        public OperationType[] OperationType
        {
            set
            {
                Parameters.Set( ParameterId.OperationType, value );
            }
        }


        [Parameter]
        public TaskStatus[] TaskStatus
        {
            set
            {
                Parameters.Set( ParameterId.TaskStatus, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] Approver
        {
            set
            {
                Parameters.Set( ParameterId.Approver, value );
            }
        }


        /// <summary>
        /// ApproverIsMe has its own id apart from Approver, so both can be passed together; the
        /// search command decides how they combine.
        /// </summary>
        [Parameter]
        public SwitchParameter ApproverIsMe
        {
            // PowerShell calls the setter whenever the switch is named, so -ApproverIsMe:$false
            // still stores a SwitchParameter whose IsPresent is false. Telling that apart from an
            // omitted switch is left to the search command, and the same holds for CompletedByMe.
            set
            {
                Parameters.Set( ParameterId.ApproverIsMe, value );
            }
        }


        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] CompletedBy
        {
            set
            {
                Parameters.Set( ParameterId.CompletedBy, value );
            }
        }


        [Parameter]
        public SwitchParameter CompletedByMe
        {
            set
            {
                Parameters.Set( ParameterId.CompletedByMe, value );
            }
        }


        /// <summary>
        /// AttributesChanges and ChangedAttributes are different filters, stored under
        /// AttributesChanges and AttributesModified.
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
                Parameters.Set( ParameterId.AttributesModified, value );
            }
        }


        /// <summary>
        /// SizeLimit is passed through unchecked; zero or negative values are interpreted by the
        /// search command.
        /// </summary>
        [Parameter]
        [Alias( "sl" )]
        public int SizeLimit
        {
            set
            {
                Parameters.Set( ParameterId.SizeLimit, value );
            }
        }
        #endregion

        #region Overriding of cmdlet processing

        protected override void BeginProcessing()
        {
            // Restricts the shared task search to approval tasks; this must be set before
            // BeginProcessing passes Parameters on.
            Parameters.Set( ParameterId.TaskType, new TaskType[] {TaskType.Approval} );
            ICommand command = GetContainer().Resolve<ICommand>( "Task.Search" );
            // PowerShell binds all non-pipeline parameters before BeginProcessing, so Parameters
            // is complete here, including the TaskType entry just added.
            command.BeginProcessing( Parameters );
        }


        /// <summary>
        /// Runs once per pipeline input object, or once when there is no input. This class never
        /// writes to Record, so it is passed on exactly as the base class holds it.
        /// </summary>
        protected override void ProcessRecord()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Task.Search" );
            command.ProcessRecord( Record );
        }


        /// <summary>
        /// Runs once after the last record, and the command is given no arguments here.
        /// </summary>
        protected override void EndProcessing()
        {
            ICommand command = GetContainer().Resolve<ICommand>( "Task.Search" );
            command.EndProcessing();
        }
        #endregion
    }
}
