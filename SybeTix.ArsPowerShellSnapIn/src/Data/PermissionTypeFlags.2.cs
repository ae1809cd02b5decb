using System;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Defines flags that specify which permissions should be processed
    /// together with inheritance flags.
    /// </summary>
    [Flags]
    public enum PermissionTypeFlags
    {
        /// <summary>
        /// Single-bit flags that can be combined; for example NotInherited | Inherited gives 3.
        /// </summary>
        NotInherited = 1,
        Inherited = 2,
        Default = 4
    }
}
