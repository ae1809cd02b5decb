using System;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Defines flags for whether requested permissions should be inherited or explicit.
    /// </summary>
    [Flags]
    public enum PermissionInheritanceType
    {
        /// <summary>
        /// All is Inherited and Explicit together (1 | 2 = 3).
        /// </summary>
        Inherited = 1,
        Explicit = 2,
        All = 3
    }
}
