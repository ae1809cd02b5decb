/*
 * Holds the Confirm string as a constant, so callers share one spelling.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public static class AllowApproval
    {
        public const string Confirm = "Confirm";
    }
}
