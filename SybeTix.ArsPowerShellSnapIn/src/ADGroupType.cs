/*
 * Bit flags for a group's type, combined with OR; for example GlobalScope | SecurityGroup gives
 * 0x80000002.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn
{
    [Flags]
    public enum ADGroupType : long
    {
        SystemDefined = 0x00000001,

        GlobalScope = 0x00000002,
        DomainLocalScope = 0x00000004,
        UniversalScope = 0x00000008,

        WSAM_APP_BASIC = 0x00000010,
        WSAM_APP_QUERY = 0x00000020,

        SecurityGroup = 0x80000000
    }
}
