/*
 * COM error codes held as signed ints, so they compare directly with an int such as
 * Exception.HResult or COMException.ErrorCode. Each hex literal is above int.MaxValue, so
 * unchecked reinterprets its bits as a negative int instead of raising a compile-time overflow
 * error.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public static class HResult
    {
        /// <summary>
        /// 0x80072032 is 2147950642 unsigned; subtracting 2^32 (4294967296) gives -2147016654, the
        /// value this constant holds.
        /// </summary>
        public const int InvalidDNSyntax = unchecked((int)0x80072032); //0x80072032
        public const int InvalidPathname = unchecked((int)0x80005000); //0x80005000
        public const int ServerNotOperational = unchecked((int)0x8007203A); //0x8007203A
        public const int LogonFailure = unchecked((int)0x8007052E); //0x8007052E
        public const int InvalidAttribute = unchecked((int)0x80020006);
        public const int ArsServiceNotAvailable = unchecked((int)0x80041455);
        public const int ArsSchemaObjectNotFound = unchecked((int)0x800426BD);
        public const int ObjectNotFound = unchecked((int)0x80072020);
        public const int ObjectAlreadyExists = unchecked((int)0x80071392);
        public const int ArsObjectAlreadyExists = unchecked((int)0x80041266);
        public const int ThereIsNoSuchObjectOnServer = unchecked((int)0x80072030);
        public const int ArsServiceVersionMismatch = unchecked((int)0x80041456);
        public const int NotImplemented = unchecked((int)0x80004001);
        public const int TimeoutExpired = unchecked((int)0x800705B4);
    }
}
