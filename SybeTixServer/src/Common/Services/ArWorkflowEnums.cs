namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// States of a workflow instance; ArWorkflowData.SendInSignal moves it between them.
	/// </summary>
	public enum ArWorkflowState
	{
		NotStarted,
		Executing,
		WaitApproval,
		AdOpReady,
		Completed,
		Failed
	}

	/// <summary>
	/// Signals a workflow instance receives from the engine.
	/// </summary>
	public enum ArWorkflowInSignals
	{
		BeginExecution,
		Executing,
		RequiredApproval,
		ApprovalPassed,
		AdOperationReady,
		AdOperationPassed,
		Complete,
		Error
	}

	/// <summary>
	/// Data handed to a workflow instance with a signal.
	/// </summary>
	public enum ArWorkflowInData
	{
		None
	}

	/// <summary>
	/// Data a workflow instance hands back with a signal.
	/// </summary>
	public enum ArWorkflowOutData
	{
		None
	}

	/// <summary>
	/// How the last run of an activity ended.
	/// </summary>
	public enum ArActivityExecutionResult
	{
		NotExecuted
	}

	/// <summary>
	/// Why an activity completed.
	/// </summary>
	public enum ArActivityCompletionCause
	{
		None
	}

	/// <summary>
	/// The kind of workflow an instance runs.
	/// </summary>
	public enum ArsWorkflowType
	{
		Unspecified
	}
}
