/*
 * A flags enum where All combines Inherited (1) and Explicit (2), so it equals 3.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.Resources;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    [Flags]
    public enum PermissionInheritanceType
    {
        Inherited = 1,
        Explicit = 2,
        All = Inherited | Explicit
    }
}
