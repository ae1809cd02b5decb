/*
 * Describes one workflow task: its ID and GUID, type and status, and its created and last-changed
 * times, plus a completion time that may be null. It also holds its operation, who completed it
 * and why, its approval rule GUID, and its approvers.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using System.Collections.Generic;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface ITask 
    {
        string ID { get; }
        Guid Guid { get; }
        TaskType Type { get; }
        TaskStatus Status { get; }
        DateTime Created { get; }
        DateTime LastChanged { get; }
        DateTime? Completed { get; }
        IOperation Operation { get; }
        IPrincipalInformation CompletedBy { get; }
        string CompletionReason { get; }
        Guid ApprovalRuleGuid { get; }
        IEnumerable<IObjectInformation> Approvers { get; }
    }
}
