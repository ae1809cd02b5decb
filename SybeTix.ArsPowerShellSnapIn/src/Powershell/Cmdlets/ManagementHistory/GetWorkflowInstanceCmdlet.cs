/*
 * Searches workflow instances by passing filters to the "Task.Search" command. Every parameter is
 * write-only and stores its value under a ParameterId in the shared Parameters set; PowerShell
 * calls a setter only for parameters actually supplied, so omitted filters leave no entry.
 * BeginProcessing limits the search to workflow tasks and starts the command, ProcessRecord
 * forwards Record and EndProcessing finishes it. No parameter binds from the pipeline, so without
 * piped input PowerShell calls ProcessRecord once.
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
    [Cmdlet(VerbsCommon.Get, "QARSWorkflowInstance")]
    public class GetWorkflowInstanceCmdlet : ConnectionAwareCmdlet
    {
        [Parameter, ValidateNotNullOrEmpty]
        public string[] InstanceID
        {
            // Instance IDs are stored under the TaskID key, not under a key named after this
            // parameter.
            set { Parameters.Set(ParameterId.TaskID, value); }
        }

        [Parameter, ValidateNotNull]
        public OperationIdentityParameter[] Operation
        {
            set { Parameters.Set(ParameterId.Operation, value); }
        }
        
        [Parameter, ValidateNotNull]
        public IdentityParameter[] Workflow
        {
            // Workflow identities are stored under WorkflowDefinitionID.
            set { Parameters.Set(ParameterId.WorkflowDefinitionID, value); }
        }
        
        /// <summary>
        /// The Created and Completed filters each fill their own key; this class does not
        /// cross-check them, so any combination is passed through as given.
        /// </summary>
        [Parameter, ValidateNotNull]
        public DateTimeParameter CreatedAfter
        {
            set { Parameters.Set(ParameterId.CreatedAfter, value); }
        }
        
        [Parameter, ValidateNotNull]
        public DateTimeParameter CreatedBefore
        {
            set { Parameters.Set(ParameterId.CreatedBefore, value); }
        }
        
        [Parameter, ValidateNotNull]
        public DayParameter CreatedOn
        {
            set { Parameters.Set(ParameterId.CreatedOn, value); }
        }
        
        [Parameter, ValidateNotNull]
        public RelativeDateTimeParameter CreatedRecently
        {
            set { Parameters.Set(ParameterId.CreatedRecently, value); }
        }
        
        [Parameter, ValidateNotNull]
        public DateTimeParameter CompletedAfter
        {
            set { Parameters.Set(ParameterId.CompletedAfter, value); }
        }
        
        [Parameter, ValidateNotNull]
        public DateTimeParameter CompletedBefore
        {
            set { Parameters.Set(ParameterId.CompletedBefore, value); }
        }
        
        [Parameter, ValidateNotNull]
        public DayParameter CompletedOn
        {
            set { Parameters.Set(ParameterId.CompletedOn, value); }
        }
        
        [Parameter, ValidateNotNull]
        public RelativeDateTimeParameter CompletedRecently
        {
            set { Parameters.Set(ParameterId.CompletedRecently, value); }
        }

        [Parameter]
        public OperationType[] OperationType
        {
            set { Parameters.Set(ParameterId.OperationType, value); }
        }

        [Parameter]
        public TaskStatus[] TaskStatus
        {
            set { Parameters.Set(ParameterId.TaskStatus, value); }
        }

        [Parameter, ValidateNotNull]
        public Hashtable AttributesChanges
        {
            set { Parameters.Set(ParameterId.AttributesChanges, value); }
        }

        [Parameter, ValidateNotNullOrEmpty]
        public string[] ChangedAttributes
        {
            // Stored under AttributesModified, a key separate from the AttributesChanges hashtable
            // above.
            set { Parameters.Set(ParameterId.AttributesModified, value); }
        }

        [Parameter, Alias("sl")]
        public int SizeLimit
        {
            // Also usable as -sl; no range is checked here, so zero or a negative value reaches
            // the command unchanged.
            set { Parameters.Set(ParameterId.SizeLimit, value); }
        }

        protected override void BeginProcessing()
        {
            // Set after binding and offered by no parameter, so the search is always restricted to
            // workflow tasks.
            Parameters.Set(ParameterId.TaskType, new[] { TaskType.Workflow });
            GetContainer().Resolve<ICommand>("Task.Search").BeginProcessing(Parameters);
        }   
        
        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Task.Search").ProcessRecord(Record);
        }
        
        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Task.Search").EndProcessing();
        }   
    } 
}
