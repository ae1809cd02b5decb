/*
 * Access rights as bit flags that combine with bitwise OR, one bit per named right.
 */
using System;

namespace SybeTixServer
{
    [Flags]
    public enum ArsAccessRights : int
    {
        None = 0,
        CreateChild = 0x001,
        DeleteChild = 0x002,
        ListChildren = 0x004,
        Self = 0x008,
        ReadProperty = 0x010,
        WriteProperty = 0x020,
        DeleteTree = 0x040,
        ListObject = 0x080,
        ExtendedRight = 0x100,
        Copy = 0x0200,
        Rename = 0x0400,
        MoveFrom = 0x0800,
        MoveTo = 0x1000,
        Delete = 0x10000,
        ReadControl = 0x20000,
        WriteDacl = 0x40000,
        WriteOwner = 0x80000,
        /// <summary>
        /// Equals 0x1FF, the nine bits CreateChild through ExtendedRight, plus Delete through
        /// WriteOwner; Copy, Rename, MoveFrom and MoveTo are left out.
        /// </summary>
        ActiveDirectoryFullControl = 0xF01FF
    }
}
