using System;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Defines the names of the task actions.
	/// </summary>
	public static class TaskActionNames
	{
		public const String Approve = "Approve";
		public const String Reject = "Reject";
        public const String Review = "Review";
        public const String UndoReview = "UndoReview";
        /// <summary>
        /// This action is not available for end users.
        /// It should be listed in the "DisallowedActions" element of an approval task in order
        /// to make it non-cancelable.
        /// </summary>
        public const String Cancel = "Cancel";
		/// <summary>
		/// Cancel above has the same string as OperationActionNames.Cancel, so a bare action name
		/// does not show whether a task or an operation is meant.
		/// </summary>
		public const String Cleanup = "Cleanup";
		public const String CancelScheduledLink = "CancelScheduledLink";
	}
}
