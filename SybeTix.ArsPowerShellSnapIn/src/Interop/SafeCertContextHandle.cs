/*
 * Holds one certificate context pointer and releases that reference with
 * CertFreeCertificateContext when the handle is disposed or finalized, skipping zero and minus one
 * as invalid.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal sealed class SafeCertContextHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCertContextHandle()
            : base(true)
        {
        }

        internal SafeCertContextHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        /// <summary>
        /// Each read builds a new wrapper around zero; it is already invalid, so disposing it never
        /// calls the native free and callers can dispose it like any other result.
        /// </summary>
        internal static SafeCertContextHandle InvalidHandle
        {
            get { return new SafeCertContextHandle(IntPtr.Zero); }
        }

        [DllImport("crypt32.dll", EntryPoint = "CertFreeCertificateContext", SetLastError = true),
        ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success),
        SuppressUnmanagedCodeSecurity]
        private static extern bool CertFreeCertificateContext(IntPtr pCertContext);

        protected override bool ReleaseHandle()
        {
            return CertFreeCertificateContext(handle);
        }
    }
}
