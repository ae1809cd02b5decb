/*
 * Closes a certificate store handle through CertCloseStore when the wrapper is disposed or
 * finalized; zero and minus one are invalid and never closed.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal sealed class SafeCertStoreHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCertStoreHandle()
            : base(true)
        {
        }

        internal SafeCertStoreHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        internal static SafeCertStoreHandle InvalidHandle
        {
            get { return new SafeCertStoreHandle(IntPtr.Zero); }
        }

        [DllImport("crypt32.dll", EntryPoint = "CertCloseStore", SetLastError = true),
        ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success),
        SuppressUnmanagedCodeSecurity]
        private static extern bool CertCloseStore(
            IntPtr hCertStore,
            uint dwFlags);

        protected override bool ReleaseHandle()
        {
            // Flags of zero ask for a plain close: contexts still held elsewhere keep their own
            // references, and the store's memory lives until they are freed.
            return CertCloseStore(handle, 0);
        }
    }
}
