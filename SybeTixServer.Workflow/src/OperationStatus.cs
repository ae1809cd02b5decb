using System;

namespace SybeTixServer.Workflow
{
	/// <summary>
	/// Defines possible values for status of an operation.
	/// </summary>
	public static class OperationStatus
	{
		/// <summary>
		/// Listed alphabetically rather than in lifecycle order, so position carries no meaning.
		/// </summary>
		public const String Canceled = "Canceled";
		public const String Completed = "Completed";
		public const String Denied = "Denied";
		public const String Failed = "Failed";
		public const String InProgress = "InProgress";
		public const String Pending = "Pending";
	}
}
