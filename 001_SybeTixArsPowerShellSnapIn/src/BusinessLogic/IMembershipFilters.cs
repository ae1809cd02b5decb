namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Eight filters in four pairs. Each pair is direct or indirect membership, seen from the
    /// member's side (MemberOf) or from the group's side (ContainsMember), and each filter also has
    /// its negation.
    /// </summary>
    public interface IMembershipFilters
    {
        /// <summary>
        /// This property returns filter to find members of group.
        /// </summary>
        LdapFilter MemberOfFilter { get; }

        /// <summary>
        /// This returns filter to find non-members of group.
        /// </summary>
        LdapFilter NotMemberOfFilter { get; }

        /// <summary>
        /// This returns filter to find indirect members of group.
        /// </summary>
        LdapFilter IndirectMemberOfFilter { get; }

        /// <summary>
        /// This returns filter to find non-indirectly members of group.
        /// </summary>
        LdapFilter NotIndirectMemberOfFilter { get; }

        /// <summary>
        /// This property returns filter to find groups that contains object as member.
        /// </summary>
        LdapFilter ContainsMemberFilter { get; }

        /// <summary>
        /// This returns filter to find groups that does not contains object as member.
        /// </summary>
        LdapFilter NotContainsMemberFilter { get; }

        /// <summary>
        /// This returns filter to find groups that contains object as indirect member.
        /// </summary>
        LdapFilter ContainsIndirectMemberFilter { get; }

        /// <summary>
        /// This returns filter to find groups that does not containscontain object as indirect member.
        /// </summary>
        LdapFilter NotContainsIndirectMemberFilter { get; }
    }
}
