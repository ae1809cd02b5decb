/*
 * Exposes a group's membership, mail data and approval settings. GroupType and GroupScope are the
 * only settable members, and membership comes as three string sequences, Members, NestedMembers
 * and AllMembers, plus SecondaryOwners.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IGroupClass : ICommonProperties
    {
        IEnumerable<string> AllMembers { get; }
        GroupType GroupType { get; set; }
        GroupScope GroupScope { get; set; }
        string Mail { get; }
        string MailNickname { get; }
        IEnumerable<string> Members { get; }
        bool ManagerCanUpdateMembershipList { get; }
        IEnumerable<string> NestedMembers { get; }
        int PrimaryGroupToken { get; }
        IEnumerable<string> ProxyAddresses { get; }
        bool Published { get; }
        bool RequireManagerApproval { get; }
        bool RequireSecondaryOwnerApproval { get; }
        IEnumerable<string> SecondaryOwners { get; }
        bool SecondaryOwnerCanUpdateMembershipList { get; }
    }
}
