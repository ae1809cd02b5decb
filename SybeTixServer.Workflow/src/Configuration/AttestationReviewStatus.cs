/*
 * The review status strings; IsActive treats only Ongoing as running and matches it
 * case-sensitively.
 */
namespace SybeTixServer.Common.Services.Configuration
{
	public class AttestationReviewStatus
	{
		public const string Ongoing = "Ongoing";
		public const string Finished = "Finished";
		public const string Error = "Error";
	}
}
