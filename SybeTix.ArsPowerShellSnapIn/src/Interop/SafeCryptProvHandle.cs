/*
 * Releases a provider context handle through advapi32's CryptReleaseContext when the wrapper is
 * disposed or finalized; zero and minus one are never released.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal sealed class SafeCryptProvHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCryptProvHandle()
            : base(true)
        {
        }

        internal SafeCryptProvHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        /// <summary>
        /// Returns a fresh zero-valued wrapper, which reports itself invalid and needs no release.
        /// </summary>
        internal static SafeCryptProvHandle InvalidHandle
        {
            get { return new SafeCryptProvHandle(IntPtr.Zero); }
        }

        [DllImport("advapi32.dll", EntryPoint = "CryptReleaseContext", SetLastError = true),
        ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success),
        SuppressUnmanagedCodeSecurity]
        private static extern bool CryptReleaseContext(
            IntPtr hCryptProv,
            uint dwFlags);

        protected override bool ReleaseHandle()
        {
            // The flags argument is reserved by CryptReleaseContext and has to be zero.
            return CryptReleaseContext(handle, 0);
        }
    }
}
