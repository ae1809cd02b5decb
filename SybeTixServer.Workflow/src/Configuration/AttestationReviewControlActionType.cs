/*
 * The three control action type strings that AttestationReviewControlAction.IsValid accepts,
 * matched case-sensitively.
 */
namespace SybeTixServer.Workflow.Configuration
{
	public class AttestationReviewControlActionType
	{
		public const string Start = "Start";
		public const string Extend = "Extend";
		public const string Stop = "Stop";
	}
}
