/*
 * Lists the membership criteria that IMembershipPreferencesBuilder reads from parameters. There
 * are four sequences of IGroupClass for tests on group membership and four of IUserClass for tests
 * on contained members. Each set comes in plain, Not, Indirect and NotIndirect form, and
 * IMembershipFilters has one filter for each of them.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

    public interface IMembershipPreferences
    {
        IEnumerable<IGroupClass> MemberOf { get; }
        IEnumerable<IGroupClass> NotMemberOf { get; }
        IEnumerable<IGroupClass> IndirectMemberOf { get; }
        IEnumerable<IGroupClass> NotIndirectMemberOf { get; }
        IEnumerable<IUserClass> ContainsMembers { get; }
        IEnumerable<IUserClass> NotContainsMembers { get; }
        IEnumerable<IUserClass> ContainsIndirectMembers { get; }
        IEnumerable<IUserClass> NotContainsIndirectMembers { get; }
    }
}
