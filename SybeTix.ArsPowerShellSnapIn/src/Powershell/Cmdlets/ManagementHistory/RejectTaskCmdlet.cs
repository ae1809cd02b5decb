/*
 * Rejects approval tasks by driving the same "TaskUI.Action" command as the approve cmdlet, with
 * the Reject action stored in Parameters. Parameters are set once in BeginProcessing, each piped
 * task identity travels in Record to ProcessRecord, and EndProcessing closes the run.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
	[Cmdlet("Reject", "QARSApprovalTask", SupportsShouldProcess = true)]
	public class RejectTaskCmdlet : ConnectionAwareCmdlet
	{
		[Parameter(Mandatory = true, ValueFromPipeline = true, Position = 0)]
		public TaskIdentityParameter Task
		{
			get
			{
				var value = Record.Get(ParameterId.Task);
				// Returns null while the Task slot in Record is empty, so the cast only runs on a
				// stored value.
				return value.IsEmpty ? null : (TaskIdentityParameter)value.Value;
			}
			set
			{
				Record.Set(ParameterId.Task, value);
			}
		}

		/// <summary>
		/// Reason is mandatory and cannot be empty here, so every rejection passes a reason to the
		/// command.
		/// </summary>
		[Parameter(Mandatory = true)]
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
			// This store must come before the command's BeginProcessing, which receives these
			// Parameters.
			Parameters.Set(ParameterId.TaskAction, TaskAction.Reject);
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
