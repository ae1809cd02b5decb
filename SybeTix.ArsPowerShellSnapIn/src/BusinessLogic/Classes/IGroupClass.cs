/*
 * Describes a directory group: type and scope can be set, while mail data, proxy addresses, the
 * three member lists and the primary group token are read-only.
 */
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface IGroupClass : ICommonProperties
    {
        GroupType GroupType { get; set; }
        GroupScope GroupScope { get; set; }
        string Mail { get; }
        string MailNickname { get; }
        /// <summary>
        /// Members, NestedMembers and AllMembers are separate string sequences, so each depth can
        /// be read on its own.
        /// </summary>
        IEnumerable<string> Members { get; }
        IEnumerable<string> NestedMembers { get; }
        IEnumerable<string> AllMembers { get; }
        int PrimaryGroupToken { get; }
        IEnumerable<string> ProxyAddresses { get; }
    }
}
