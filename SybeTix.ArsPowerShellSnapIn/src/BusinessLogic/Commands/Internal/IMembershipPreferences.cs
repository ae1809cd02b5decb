/*
 * Holds the group and user lists a membership search matches against, each in direct and indirect,
 * positive and negated forms.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    public interface IMembershipPreferences
    {
        /// <summary>
        /// The four membership lists on this side are typed to IGroupClass.
        /// </summary>
        IEnumerable<IGroupClass> MemberOf { get; }

        IEnumerable<IGroupClass> NotMemberOf { get; }

        IEnumerable<IGroupClass> IndirectMemberOf { get; }

        IEnumerable<IGroupClass> NotIndirectMemberOf { get; }

        /// <summary>
        /// The four member lists are typed to IUserClass, so only user objects can be named as
        /// members here.
        /// </summary>
        IEnumerable<IUserClass> ContainsMembers { get; }
        IEnumerable<IUserClass> NotContainsMembers { get; }

        IEnumerable<IUserClass> ContainsIndirectMembers { get; }
        IEnumerable<IUserClass> NotContainsIndirectMembers { get; }
    }
}
