/*
 * A flags enum of separate bits; for example, NotInherited combined with Default gives 5.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.Resources;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    [Flags]
    public enum PermissionTypeFlags
    {
        NotInherited = 1,
        Inherited = 2,
        Default = 4
    }
}
