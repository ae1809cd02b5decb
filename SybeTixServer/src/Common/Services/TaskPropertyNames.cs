/*
 * Lists the property name strings used for task data, from status and timing to approval and
 * workflow identifiers.
 */
namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Unlike the members of TaskStatus and TaskEvents, these are static fields rather than const,
	/// so they are read at run time, can be reassigned, and cannot serve as switch case labels or
	/// attribute arguments.
	/// </summary>
	public static class TaskPropertyNames
	{
		public static string ActiveNotificationConfigs = "ActiveNotificationConfigs";
		public static string ApproverSid = "ApproverSid";
		public static string AttrValue = "AttrValue";
		public static string Completed = "Completed";
		public static string CompletedBy = "CompletedBy";
		public static string Created = "Created";
		public static string GroupID = "GroupID";
		public static string MemberID = "MemberID";
		public static string Modified = "Modified";
		public static string OperationType = "OperationType";
		public static string RuleGuid = "RuleGuid";
		public static string TaskID = "TaskID";
		public static string TaskStatus = "TaskStatus";
		public static string TaskType = "TaskType";
		public static string StartTime = "StartTime";
		public static string EndTime = "EndTime";
		public static string ServerGuid = "ServerGuid";
		public static string WorkflowDefinitionID = "WorkflowDefinitionID";
		public static string WorkflowTaskID = "WorkflowTaskID";
		public static string ApprovalExpirationTime = "ApprovalExpirationTime";
		public static string EscalationCause = "EscalationCause";
		public static string Delegated = "Delegated";
		public static string RFIActivatedButton = "RFIActivatedButton";
		public static string ApprovalTaskTitle = "ApprovalTaskTitle";
	}
}
