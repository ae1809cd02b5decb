/*
 * Describes base properties of a directory object: manager, group membership at three depths,
 * creation and change times, descriptive text, last known parent and deletion state.
 */
using SybeTix.ArsPowerShellSnapIn;
using System;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public interface ITopClass : ICommonProperties
    {
        string ManagedBy { get; }

        IEnumerable<string> MemberOf { get; }

        IEnumerable<string> NestedMemberOf { get; }

        IEnumerable<string> AllMemberOf { get; }

        DateTime CreatedAt { get; }

        DateTime ChangedAt { get; }

        string Description { get; }

        string DisplayName { get; }

        string LastKnownParent { get; }

        /// <summary>
        /// WebPage is the only settable member here; every other member is read-only.
        /// </summary>
        string WebPage { get; set; }

        bool IsDeleted { get; }
    }
}
