/*
 * Approves approval tasks through the command registered as "Task.Action". An optional Reason,
 * bound once, goes into the shared Parameters set, while each piped task identity goes into
 * Record. BeginProcessing marks the action as Approve and starts the command with Parameters, each
 * ProcessRecord passes the current Record, and EndProcessing finishes the command. All three
 * phases resolve the command by the same key, so that name must stay identical in each.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

using TaskIdentityParameter = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters.TaskIdentityParameter;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    [Cmdlet(VerbsLifecycle.Approve, "QARSApprovalTask", SupportsShouldProcess = true)]
    public class ApproveTaskCmdlet : ConnectionAwareCmdlet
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

        [Parameter, ValidateNotNullOrEmpty]
        public string Reason
        {
            set { Parameters.Set(ParameterId.Reason, value); }
        }

        protected override void BeginProcessing()
        {
            // The action is stored before the hand-off so that it is already in Parameters when
            // the command's BeginProcessing receives them.
            Parameters.Set(ParameterId.TaskAction, TaskAction.Approve);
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
