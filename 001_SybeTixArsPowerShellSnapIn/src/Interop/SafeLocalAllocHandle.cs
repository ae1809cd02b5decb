using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    /// <summary>
    /// Owns a LocalAlloc block and frees it with LocalFree once; zero and minus one count as
    /// invalid, so neither is ever passed to LocalFree.
    /// </summary>
    internal sealed class SafeLocalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeLocalAllocHandle()
            : base(true)
        {
        }

        internal SafeLocalAllocHandle(IntPtr handle)
            : base(true)
        {
            SetHandle(handle);
        }

        internal static SafeLocalAllocHandle InvalidHandle
        {
            get { return new SafeLocalAllocHandle(IntPtr.Zero); }
        }

        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        [SuppressUnmanagedCodeSecurity]
        private static extern IntPtr LocalFree(IntPtr handle);

        protected override bool ReleaseHandle()
        {
            // LocalFree returns null on success and the original pointer on failure, so only a
            // zero result reports a successful release.
            return LocalFree(handle) == IntPtr.Zero;
        }
    }
}
