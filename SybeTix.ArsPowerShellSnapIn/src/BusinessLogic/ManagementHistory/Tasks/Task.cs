/*
 * Mutable data holder for one management-history task. It carries the task's identity, type,
 * status and timestamps, its owning operation, who completed it and why, and its approval rule and
 * approvers. It has no logic; Completed is the only nullable timestamp.
 */
using System;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    class Task : ITask
    {
        public string ID { get; set; }
        public Guid Guid { get; set; }
        public TaskType Type { get; set; }
        public TaskStatus Status { get; set; }
        public DateTime Created { get; set; }
        public DateTime LastChanged { get; set; }
        public DateTime? Completed { get; set; }
        public IOperation Operation { get; set; }
        public IPrincipalInformation CompletedBy { get; set; }
        public string CompletionReason { get; set; }
        public Guid ApprovalRuleGuid { get; set; }
        public IEnumerable<IObjectInformation> Approvers { get; set; }
    }
}
