/*
 * String names for workflow participant types; the type is obsolete in favor of WorkflowSubject,
 * which reuses Initiator and Approver.
 */
using System;
using SybeTixServer.Workflow.Configuration;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Defines common names of Workflow Participant types.
	/// </summary>
    [Obsolete("use SybeTixServer.Workflow.Configuration.WorkflowSubject instead")]
	public static class CommonParticipantTypes
	{
        public const String Initiator = "Initiator";
        public const String Approver = "Approver";
        /// <summary>
        /// NotificationRecipient, TargetUser and TargetGroup have no equal-valued constant in
        /// WorkflowSubject.
        /// </summary>
        public const String NotificationRecipient = "NotificationRecipient";
        public const String TargetUser = "TargetUser";
        public const String TargetGroup = "TargetGroup";
	}
}
