/*
 * Owns a cryptographic message handle and closes it with CryptMsgClose once, on dispose or
 * finalization; zero and minus one count as no handle.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    internal sealed class SafeCryptMsgHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCryptMsgHandle()
            : base(true)
        {
        }

        internal SafeCryptMsgHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        internal static SafeCryptMsgHandle InvalidHandle
        {
            get { return new SafeCryptMsgHandle(IntPtr.Zero); }
        }

        [DllImport("crypt32.dll", EntryPoint = "CryptMsgClose", SetLastError = true),
        ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success),
        SuppressUnmanagedCodeSecurity]
        private static extern bool CryptMsgClose(IntPtr handle);

        /// <summary>
        /// The Boolean from CryptMsgClose is returned as is, so a failed close reaches the runtime
        /// as a failed release.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return CryptMsgClose(handle);
        }
    }
}
