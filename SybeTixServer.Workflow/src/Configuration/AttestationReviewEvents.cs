/*
 * Names of review events as string constants, plus a read-only list holding all four in
 * declaration order for callers that need to enumerate them.
 */
using System.Collections.ObjectModel;

namespace SybeTixServer.Workflow.Configuration
{
	public static class AttestationReviewEvents
	{
		// constants
		public const string ReviewStarted = "ReviewStarted";
		public const string RemindingNeeded = "RemindingNeeded";
		public const string ReviewPeriodFinished = "ReviewPeriodFinished";
		public const string NoOwnerGroupsDetected = "NoOwnerGroupsDetected";

		/// <summary>
		/// A new event constant must be added to this array as well, or callers that enumerate
		/// Events will not see it.
		/// </summary>
		public static ReadOnlyCollection<string> Events = new ReadOnlyCollection<string>(new[] { ReviewStarted, RemindingNeeded, ReviewPeriodFinished, NoOwnerGroupsDetected });
	}
}
