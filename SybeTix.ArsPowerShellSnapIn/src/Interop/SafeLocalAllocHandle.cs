using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    /// <summary>
    /// Owns a LocalAlloc block and frees it once; zero and minus one count as invalid, so neither
    /// is ever freed.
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

        protected override bool ReleaseHandle()
        {
            // The block comes from Marshal.AllocHGlobal (CAPI.DecodeObject), which is LocalAlloc
            // on Windows; FreeHGlobal is LocalFree there.
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
