namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// The pages of the web interface that notification links point at, relative to its base URL;
	/// {0} is the operation or task ID.
	/// </summary>
	public static class WebUIConstants
	{
		public const string OperationDetailsURL = "Operations/Details?id={0}";
		public const string TaskDetailsURL = "Tasks/Details?id={0}";
		public const string PendingTasksURL = "Tasks/Pending";
		public const string ApproveTaskURL = "Tasks/Approve?id={0}";
		public const string RejectTaskURL = "Tasks/Reject?id={0}";
		public const string EscalateTaskURL = "Tasks/Escalate?id={0}";
		public const string RunHistoryURL = "Operations/RunHistory?id={0}";
	}

	/// <summary>
	/// The placeholders a message sent for approval by links carries instead of the action URLs.
	/// </summary>
	public static class ApprovalLinkIds
	{
		public const string ApproveLink = "ApproveLink";
		public const string RejectLink = "RejectLink";
		public const string EscalateLink = "EscalateLink";
	}

	/// <summary>
	/// The events a notification is sent for (see NotificationConfiguration.GetDefaultAspxCode).
	/// </summary>
	public static class EventTypes
	{
		public const string OperationCompleted = "OperationCompleted";
		public const string TaskCreated = "TaskCreated";
	}
}
