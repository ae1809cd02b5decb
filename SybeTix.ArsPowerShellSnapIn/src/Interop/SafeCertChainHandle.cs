/*
 * Owns a certificate chain pointer and frees it through CertFreeCertificateChain when it is
 * disposed or finalized; a zero or minus one pointer counts as invalid and is never released.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal sealed class SafeCertChainHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCertChainHandle() : base(true)
        {
        }

        internal SafeCertChainHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        internal static SafeCertChainHandle InvalidHandle
        {
            get { return new SafeCertChainHandle(IntPtr.Zero); }
        }

        [DllImport("crypt32.dll", EntryPoint = "CertFreeCertificateChain", SetLastError = true)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [SuppressUnmanagedCodeSecurity]
        private static extern void CertFreeCertificateChain(IntPtr handle);

        protected override bool ReleaseHandle()
        {
            // The native free returns nothing, so success is assumed and true is returned; a false
            // return would tell the runtime that the release failed.
            CertFreeCertificateChain(handle);
            return true;
        }
    }
}
