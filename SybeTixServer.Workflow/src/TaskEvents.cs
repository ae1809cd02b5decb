using System;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Defines event names for approval tasks.
	/// </summary>
	public static class TaskEvents
	{
		/// <summary>
		/// Plain strings: a mistyped literal still compiles, so compare against these constants
		/// rather than literals.
		/// </summary>
		public const String TaskCreated = "TaskCreated";
        // The specified event is never expected to be logged, since
        // a task is deleted just after it is completed.
        public const String TaskCompleted = "TaskCompleted";
		public const String TaskApproved = "TaskApproved";
		public const String TaskRejected = "TaskRejected";
	}
}
