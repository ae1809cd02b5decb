/*
 * Adapts a PowerShell SessionState to ISessionState, reading and writing session variables through
 * PSVariable.
 */
using System;
using System.Management.Automation;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Environment
{
	internal class PSSessionState : ISessionState
	{
		public PSSessionState(SessionState sessionState)
		{
			this.sessionState = sessionState;
		}


		public object GetVariableValueOrDefault(string variableName, object defaultValue)
		{
			var obj = sessionState.PSVariable.GetValue(variableName, defaultValue);

			// Values set from scripts can come back wrapped in a PSObject. Unwrapping them lets
			// callers apply casts such as (int) or "as string" to the underlying object.
			return obj is PSObject ? ((PSObject)obj).BaseObject : obj;
		}


		public void SetVariableValue(string variableName, object variableValue)
		{
			sessionState.PSVariable.Set(variableName, variableValue);
		}


		private readonly SessionState sessionState;
	}
}
