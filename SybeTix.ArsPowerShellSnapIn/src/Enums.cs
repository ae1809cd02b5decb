using System;

namespace SybeTix.ArsPowerShellSnapIn
{
    #region Input objects

    /// <summary>
    /// This enumeration defines the possible values for the GroupType that you can specify when you create a new group.
    /// </summary>
    [Flags()]
    public enum ADGroupType : long
    {
        /// <summary>
        /// These are flags: each value is a single bit meant to be combined. For example,
        /// GlobalScope | SecurityGroup is 2 + 2147483648 = 2147483650.
        /// </summary>
        SystemDefined = 1L,
        GlobalScope = 2L,
        DomainLocalScope = 4L,
        UniversalScope = 8L,
        WSAM_APP_BASIC = 16L,
        WSAM_APP_QUERY = 32L,
        /// <summary>
        /// 2147483648 is bit 31. The long base type keeps it positive, where an int-based enum
        /// could not hold it as written.
        /// </summary>
        SecurityGroup = 2147483648L,
    }

    /// <summary>
    /// This enumeration is describes the possible values for the computer role.
    /// </summary>
    public enum ComputerRole
    {
        Undefined = 0,
        Member,
        DomainController,
        /// <summary>
        /// DC is an alias with the same value as DomainController, so formatting that value may
        /// print either name.
        /// </summary>
        DC = DomainController
    }

    /// <summary>
    /// This enumaration describes possible values for the scope of a group.
    /// </summary>
    public enum GroupScope
    {
        Undefined = 0,
        Universal,
        Global,
        DomainLocal,
        Default = Global,
    }

    /// <summary>
    /// This enumeration describes the possible values for a GroupType that you can specify when you create a new group.
    /// </summary>
    public enum GroupType
    {
        Undefined = 0,
        Security,
        Distribution,
        Default = Security,
    }

    /// <summary>
    /// This enumeration is describes the possible values for the modification.
    /// </summary>
    public enum ModificationType
    {
        /// <summary>
        /// Numbering starts at 1, so 0, the default of an unset field, is not a named member.
        /// </summary>
        Clear = 1,
        Update = 2,
        Append = 3,
        Delete = 4,
    }

    /// <summary>
    /// This enumaration describes the possible values for the wildcard mode.
    /// </summary>
    public enum WildcardMode
    {
        Default = 0,
        Ldap = Default,
        PowerShell = 1,
        Auto = 2,
        // Read by ClientSideFilterWithConditions: the conditions are applied elsewhere, not on the client.
        None = 3,
    }
    #endregion Input objects
}
