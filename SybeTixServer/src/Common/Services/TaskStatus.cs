/*
 * Names task status values and translates them to the wording used in reports.
 */
namespace SybeTixServer.Common.Services
{
	public static class TaskStatus
	{
		public const string Active = "Active";
		public const string CompletedApproved = "Completed-Approved";
		public const string CompletedRejected = "Completed-Rejected";
		public const string Canceled = "Canceled";
		public const string Completed = "Completed";
		
		/// <summary>
		/// Active becomes "Pending", Completed-Approved becomes "Completed", Completed-Rejected
		/// becomes "Rejected"; Canceled, Completed, unknown values and null pass through unchanged.
		/// </summary>
		public static string GetApprovalTaskStatusForReport(string status)
		{
			switch (status)
			{
				case Active:
					return "Pending";
				case CompletedApproved:
					return Completed;
				case CompletedRejected:
					return "Rejected";
				default:
					return status;
			}
		}
	}
}
