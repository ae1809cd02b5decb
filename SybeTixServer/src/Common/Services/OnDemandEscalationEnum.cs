/*
 * String constants for the allowed and disallowed escalation states.
 */
namespace SybeTixServer.Common.Services
{
	public class OnDemandEscalationEnum
	{
		public const string Allowed = "Allowed";
		public const string Disallowed = "Disallowed";
	}
}
