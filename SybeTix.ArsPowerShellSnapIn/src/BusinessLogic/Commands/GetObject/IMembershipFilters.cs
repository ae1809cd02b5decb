/*
 * Holds eight LdapFilter parts that mirror the eight sequences in IMembershipPreferences. They
 * cover membership in groups and contained members, each in plain, negated, indirect and
 * negated-indirect form.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    public interface IMembershipFilters
    {
        LdapFilter MemberOfFilter { get; }
        LdapFilter NotMemberOfFilter { get; }
        LdapFilter IndirectMemberOfFilter { get; }
        LdapFilter NotIndirectMemberOfFilter { get; }
        LdapFilter ContainsMemberFilter { get; }
        LdapFilter NotContainsMemberFilter { get; }
        LdapFilter ContainsIndirectMemberFilter { get; }
        LdapFilter NotContainsIndirectMemberFilter { get; }
    }
}
