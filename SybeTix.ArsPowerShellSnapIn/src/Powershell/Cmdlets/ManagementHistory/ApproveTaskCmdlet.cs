/*
 * Approves approval tasks from PowerShell by handing all work to a command resolved from the
 * container under the key "TaskUI.Action". BeginProcessing writes the Approve action into the
 * cmdlet-wide Parameters and passes them to that command. Each pipeline item's task identity is
 * stored in Record and passed on per item, and EndProcessing lets the command finish.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
	[Cmdlet(VerbsLifecycle.Approve, "QARSApprovalTask", SupportsShouldProcess = true)]
	public class ApproveTaskCmdlet : ConnectionAwareCmdlet
	{
		[Parameter(Mandatory = true, ValueFromPipeline = true, Position = 0)]
		public TaskIdentityParameter Task
		{
			get
			{
				var value = Record.Get(ParameterId.Task);
				// An empty slot in Record yields null instead of being cast, so reading Task
				// before it is bound does not throw.
				return value.IsEmpty ? null : (TaskIdentityParameter)value.Value;
			}
			set
			{
				Record.Set(ParameterId.Task, value);
			}
		}

		/// <summary>
		/// Unlike the reject cmdlet, Reason is optional here.
		/// </summary>
		[Parameter]
		[ValidateNotNullOrEmpty]
		public string Reason
		{
			set
			{
				Parameters.Set(ParameterId.Reason, value);
			}
		}

		protected override void BeginProcessing()
		{
			// The action has to be stored before the command's BeginProcessing runs, because that
			// call receives these Parameters.
			Parameters.Set(ParameterId.TaskAction, TaskAction.Approve);
			GetContainer().Resolve<ICommand>("TaskUI.Action").BeginProcessing(Parameters);
		}

		protected override void ProcessRecord()
		{
			GetContainer().Resolve<ICommand>("TaskUI.Action").ProcessRecord(Record);
		}

		protected override void EndProcessing()
		{
			GetContainer().Resolve<ICommand>("TaskUI.Action").EndProcessing();
		}

	}
}
