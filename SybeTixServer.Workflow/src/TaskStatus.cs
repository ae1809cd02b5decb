using System;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Defines possible values for status of a workflow task.
	/// </summary>
	public static class TaskStatus
	{
        /// <summary>
        /// A pending workflow task.
        /// </summary>
		public const String Active = "Active";

        /// <summary>
        /// This status is never expected to be reported, since a task is deleted just after
        /// it is completed.
        /// </summary>
        public const String CompletedApproved = "Completed-Approved";

        /// <summary>
        /// This status is never expected to be reported, since a task is deleted just after
        /// it is completed.
        /// </summary>
        public const String CompletedRejected = "Completed-Rejected";

        /// <summary>
        /// The task was canceled.
        /// </summary>
        public const String Canceled = "Canceled";

        /// <summary>
        /// An attestation review task that was reviewed.
        /// </summary>
        public const String Reviewed = "Reviewed";

        /// <summary>
        /// A completed workflow task.
        /// </summary>
        public const String Completed = "Completed";
	}
}
