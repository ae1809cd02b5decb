/*
 * Rejects approval tasks through the command registered as "Task.Action". Reason goes into the
 * shared Parameters set, each piped task identity into Record. BeginProcessing marks the action as
 * Reject before starting the command with Parameters, so the command receives it; ProcessRecord
 * then passes the current Record and EndProcessing finishes the command, all three resolving it by
 * the same key.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

using TaskIdentityParameter = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters.TaskIdentityParameter;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    [Cmdlet("Reject", "QARSApprovalTask", SupportsShouldProcess = true)]
    public class RejectTaskCmdlet : ConnectionAwareCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public TaskIdentityParameter Task
        {
            get
            {
                ParameterValue result = Record.Get(ParameterId.Task);
                return !result.IsEmpty ? (TaskIdentityParameter)result.Value : null;
            }
            set { Record.Set(ParameterId.Task, value); }
        }

        /// <summary>
        /// Mandatory here, so PowerShell demands a value before BeginProcessing runs, and an empty
        /// string fails ValidateNotNullOrEmpty.
        /// </summary>
        [Parameter(Mandatory = true), ValidateNotNullOrEmpty]
        public string Reason
        {
            set { Parameters.Set(ParameterId.Reason, value); }
        }

        protected override void BeginProcessing()
        {
            Parameters.Set(ParameterId.TaskAction, TaskAction.Reject);
            GetContainer().Resolve<ICommand>("Task.Action").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Task.Action").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Task.Action").EndProcessing();
        }
    }
}
