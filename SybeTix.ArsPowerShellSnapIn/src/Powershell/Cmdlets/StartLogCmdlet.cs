/*
 * Turns on diagnostic logging to the file given as the first positional argument. With -Global the
 * settings go to LogManager.SetGlobalLog; otherwise SetLocalLog ties them to this cmdlet's
 * SessionState.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Logging;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	[Cmdlet("Enable", "MELLEZODiagnosticLog")]
	public class StartLogCmdlet : ParameterizedCmdlet
	{
		#region Parameters

		/// <summary>
		/// Mandatory and validated, so BeginProcessing never sees a null or empty path.
		/// </summary>
		[Parameter(Mandatory = true, Position = 0)]
		[ValidateNotNullOrEmpty]
		public string Path { set { path = value; } }

		[Parameter]
		public SwitchParameter Global { set { isGlobal = value; } }

		#endregion

		#region Non-public methods, Cmdlet overrides

		protected override void BeginProcessing()
		{
			var settings = new LogSettings
			{
				Path = path
			};

			if(isGlobal)
			{
				LogManager.SetGlobalLog(settings);
			}
			else
			{
				LogManager.SetLocalLog(settings, this.SessionState);
			}
		}

		#endregion

		#region Private fields

		private string path;
		private bool isGlobal;

		#endregion
	}
}
