/*
 * Wraps a CRL context pointer from crypt32 so the runtime frees it once with CertFreeCRLContext,
 * and treats zero or minus one as no handle, which is never freed.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal sealed class SafeCRLContextHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// This private parameterless constructor lets the interop marshaler create the wrapper
        /// itself when a native call returns this type.
        /// </summary>
        private SafeCRLContextHandle()
            : base(true)
        {
        }

        internal SafeCRLContextHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        internal static SafeCRLContextHandle InvalidHandle
        {
            get { return new SafeCRLContextHandle(IntPtr.Zero); }
        }

        [DllImport("crypt32.dll", EntryPoint = "CertFreeCRLContext", SetLastError = true),
        ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success),
        SuppressUnmanagedCodeSecurity]
        private static extern bool CertFreeCRLContext(IntPtr pCRLContext);

        protected override bool ReleaseHandle()
        {
            return CertFreeCRLContext(handle);
        }
    }
}
