namespace SybeTixServer
{
	/// <summary>
	/// A namespace for pending reasons
	/// </summary>
	public static class PendingReason
	{
		/// <summary>
		/// Approval pending reason
		/// </summary>
		public static string Approval = "Approval";

		/// <summary>
		/// Schedule pending reason
		/// </summary>
		public static string Schedule = "Schedule";
	}
}
