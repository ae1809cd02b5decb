/*
 * Keeps COM HRESULT codes as signed ints, the type Exception.HResult reports, so a caught error's
 * code can be compared directly with these constants.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public static class HResult
    {
        /// <summary>
        /// Codes with the top bit set are larger than int.MaxValue, so the cast needs unchecked to
        /// compile, and it yields the matching negative int.
        /// </summary>
        public const int InvalidDNSyntax = unchecked((int)0x80072032);
        public const int InvalidPathname = unchecked((int)0x80005000);
        public const int ServerNotOperational = unchecked((int)0x8007203A);
        public const int LogonFailure = unchecked((int)0x8007052e);
        public const int InvalidAttribute = unchecked((int)0x80020006);
        // HResult codes of ARS errors
        public const int ArsServiceNotAvailable = unchecked((int)0x80041455);
        public const int ArsSchemaObjectNotFound = unchecked((int)0x800426BD);
        public const int ObjectNotFound = unchecked((int)0x80072020);
        public const int ArsServiceVersionMismatch = unchecked((int)0x80041456);
    }
}
