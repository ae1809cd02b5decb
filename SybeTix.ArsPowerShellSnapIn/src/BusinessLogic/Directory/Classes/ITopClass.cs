/*
 * Exposes general object properties: the owner, group membership in direct, nested and combined
 * forms, timestamps, deletion state, e-mail address details and operation tracking.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface ITopClass : ICommonProperties
    {
        string ManagedBy { get; }
        IEnumerable<string> MemberOf { get; }
        IEnumerable<string> NestedMemberOf { get; }
        IEnumerable<string> AllMemberOf { get; }
        IEnumerable<string> ProxyAddresses { get; }
        DateTime CreatedAt { get; }
        DateTime ChangedAt { get; }
        string Description { get; }
        string DisplayName { get; }
        string LastKnownParent { get; }
        /// <summary>
        /// WebPage is the only settable property; the e-mail address policy changes through
        /// EnableEmailAddressPolicy and DisableEmailAddressPolicy.
        /// </summary>
        string WebPage { get; set; }

        /// <summary>
        /// Deletion state comes as two independent flags.
        /// </summary>
        bool IsDeleted { get; }
        bool IsRecycled { get; }

        bool EmailAddressPolicyEnabled { get; }
        IEnumerable<string> Keywords { get; }
        string PrimarySMTPAddress { get; }
        string PrimarySMTPAddressPrefix { get; }
        string PrimarySMTPAddressSuffix { get; }
        string PrimaryX400Address { get; }
        string PrimaryMSMailAddress { get; }
        string PrimaryCCMailAddress { get; }
        string PrimaryMacMailAddress { get; }
        string PrimaryLotusNotesAddress { get; }
        string PrimaryGroupWiseAddress { get; }

        /// <summary>
        /// OperationID is a string, while OperationStatus uses the OperationStatus enum from
        /// ManagementHistory.Operations.
        /// </summary>
        string OperationID { get; }
        OperationStatus OperationStatus { get; }

        void EnableEmailAddressPolicy();
        void DisableEmailAddressPolicy();
    }
}
