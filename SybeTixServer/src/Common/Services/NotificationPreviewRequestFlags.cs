using System;
using System.Collections.Generic;

namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Which groups of tokens a notification preview can fill in: those of the operation, of the
	/// task and of the workflow.
	/// </summary>
	[Flags]
	public enum NotificationPreviewRequestFlags
	{
		None = 0,
		OperationTokens = 1,
		TaskTokens = 2,
		WorkflowTokens = 4
	}

	public static class NotificationPreviewRequestFlagsHelper
	{
		public static bool IsOperationTokensAvaiable(NotificationPreviewRequestFlags flags)
		{
			return (flags & NotificationPreviewRequestFlags.OperationTokens) != 0;
		}

		public static bool IsTaskTokensAvaiable(NotificationPreviewRequestFlags flags)
		{
			return (flags & NotificationPreviewRequestFlags.TaskTokens) != 0;
		}

		public static bool IsWorkflowTokensAvaiable(NotificationPreviewRequestFlags flags)
		{
			return (flags & NotificationPreviewRequestFlags.WorkflowTokens) != 0;
		}
	}

	/// <summary>
	/// A notification an activity of a workflow task sends; copies are made when a task is read
	/// or written.
	/// </summary>
	public class ActivityNotificationConfiguration
	{
		public ActivityNotificationConfiguration()
		{
		}

		public ActivityNotificationConfiguration(ActivityNotificationConfiguration source)
		{
		}
	}

	/// <summary>
	/// A pending notification of an approval task.
	/// </summary>
	public class ApprovalNotificationJob
	{
	}
}
