/*
 * Three const attribute names share the psva prefix, and because they are const they are compiled
 * into the code that uses them.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public static class VirtualAttribute
    {
        public const string OperationID = "psvaOperationID";
        public const string OperationStatus = "psvaOperationStatus";
        public const string AccountName = "psvaAccountName";
    }
}
