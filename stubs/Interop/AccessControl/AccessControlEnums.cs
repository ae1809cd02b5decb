// Stand-in for the access-control enums of System.Security.AccessControl and System.DirectoryServices (Windows only in .NET).
using System;

namespace System.Security.AccessControl
{
    public enum AccessControlType
    {
        Allow = 0,
        Deny = 1,
    }

    [Flags]
    public enum InheritanceFlags
    {
        None = 0,
        ContainerInherit = 1,
        ObjectInherit = 2,
    }

    [Flags]
    public enum PropagationFlags
    {
        None = 0,
        NoPropagateInherit = 1,
        InheritOnly = 2,
    }

    [Flags]
    public enum ObjectAceFlags
    {
        None = 0,
        ObjectAceTypePresent = 1,
        InheritedObjectAceTypePresent = 2,
    }

    [Flags]
    public enum AccessControlSections
    {
        None = 0,
        Audit = 1,
        Access = 2,
        Owner = 4,
        Group = 8,
        All = 15,
    }
}

namespace System.DirectoryServices
{
    [Flags]
    public enum ActiveDirectoryRights
    {
        CreateChild = 0x1,
        DeleteChild = 0x2,
        ListChildren = 0x4,
        Self = 0x8,
        ReadProperty = 0x10,
        WriteProperty = 0x20,
        DeleteTree = 0x40,
        ListObject = 0x80,
        ExtendedRight = 0x100,
        Delete = 0x10000,
        ReadControl = 0x20000,
        GenericExecute = 0x20004,
        GenericWrite = 0x20028,
        GenericRead = 0x20094,
        WriteDacl = 0x40000,
        WriteOwner = 0x80000,
        GenericAll = 0xF01FF,
        Synchronize = 0x100000,
        AccessSystemSecurity = 0x1000000,
    }

    public enum ActiveDirectorySecurityInheritance
    {
        None = 0,
        All = 1,
        Descendents = 2,
        SelfAndChildren = 3,
        Children = 4,
    }
}
