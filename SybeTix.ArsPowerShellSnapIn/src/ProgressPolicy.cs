/*
 * Carries the progress settings that ProgressManager reads from and writes to the registry.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
	public struct ProgressPolicy
	{
		public bool ShowProgress { get; set; }
		public int Threshold { get; set; }
	}
}
