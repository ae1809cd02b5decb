/*
 * Sets the progress display policy and outputs the resulting policy, once per invocation in
 * BeginProcessing. Omitted parameters reach SetProgressPolicy as null, which leaves the stored
 * registry value unchanged. Threshold can also be bound as ProgressThreshold.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Progress;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet("Set", "MELLEZOProgressPolicy")]
	public class SetProgressPolicyCmdlet : ParameterizedCmdlet
	{
		#region Parameters

		[Parameter]
		public bool ShowProgress { set { showProgress = value; } }

		[Parameter]
		[Alias("ProgressThreshold")]
		public int Threshold { set { threshold = value; } }

		#endregion

		#region Non-public methods, CmdletBase overrides

		protected override void BeginProcessing()
		{
			ProgressManager.SetProgressPolicy(showProgress, threshold);
			this.WriteObject(ProgressManager.GetProgressPolicy());
		}

		#endregion

		#region Private fields

		private bool? showProgress;
		private int? threshold;

		#endregion
	}
}
