/*
 * Turns off diagnostic logging, the counterpart of Enable-MELLEZODiagnosticLog. With -Global the
 * global log is reset; otherwise only the log bound to the current SessionState is reset.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Logging;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.Troubleshooting
{
	[Cmdlet("Disable", "MELLEZODiagnosticLog")]
	public class StopLogCmdlet : ParameterizedCmdlet
	{
		#region Parameters

		[Parameter]
		public SwitchParameter Global { set { isGlobal = value; } }

		#endregion

		#region Non-public methods, Cmdlet overrides

		protected override void BeginProcessing()
		{
			if(isGlobal)
			{
				LogManager.ResetGlobalLog();
			}
			else
			{
				LogManager.ResetLocalLog(this.SessionState);
			}
		}

		#endregion

		#region Private fields

		private bool isGlobal;

		#endregion
	}
}
