/*
 * Exposes three typed properties backed by PowerShell session variables through ISessionState, so
 * the values carry over between cmdlet calls in the same session. Each getter supplies a default
 * for an unset variable: null for the operation ID, OperationStatus.Unknown for the status, and 0
 * for the proxy-address cmdlet value.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;


namespace SybeTix.ArsPowerShellSnapIn.Powershell.Environment
{
	internal class SessionVariables : ISessionVariables
	{
		public SessionVariables(ISessionState sessionState)
		{
			this.sessionState = sessionState;
		}


		#region Session variables

		public string LastOperationID
		{
			// "as string" gives null both when the variable is unset and when it holds a value
			// that is not a string.
			get { return sessionState.GetVariableValueOrDefault(LastOperationIDVariableName, null) as string; }
			set { sessionState.SetVariableValue(LastOperationIDVariableName, value); }
		}

		public OperationStatus LastOperationStatus
		{
			get { return (OperationStatus)sessionState.GetVariableValueOrDefault(LastOperationStatusVariableName, OperationStatus.Unknown); }
			set { sessionState.SetVariableValue(LastOperationStatusVariableName, value); }
		}

		public int LastProxyAddressCmdlet
		{
			// The direct cast requires the stored value to be a boxed int; the default 0 meets
			// this.
			get { return (int)sessionState.GetVariableValueOrDefault(LastProxyAddressCmdletVariableName, 0); }
			set { sessionState.SetVariableValue(LastProxyAddressCmdletVariableName, value); }
		}

		#endregion


		private const string LastOperationIDVariableName = "QARSLastOperationID";
		private const string LastOperationStatusVariableName = "QARSLastOperationStatus";
		private const string LastProxyAddressCmdletVariableName = "MELLEZOLastProxyAddressCmdlet";

		private readonly ISessionState sessionState;
	}
}
