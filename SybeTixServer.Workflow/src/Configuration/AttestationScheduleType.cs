namespace SybeTixServer.Workflow.Configuration
{
	// Represents attestation schedule type. The attestation can be executed only one time
	// or monthly.
	public class AttestationScheduleType
	{
		// Schedule type was undefined, this value is treated as an error
		public const string Undefined = "Undefined";

		// Schedule type is one time.
		public const string OneTime = "OneTime";

		// Schedule type is monthly.
		public const string Monthly = "Monthly";	
	}
}
