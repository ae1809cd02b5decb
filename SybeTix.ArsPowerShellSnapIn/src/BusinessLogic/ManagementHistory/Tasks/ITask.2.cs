/*
 * Read-only view of one workflow task: identity, type, status, timestamps, its operation,
 * completer, approvers, workflow definition and instance state.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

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

        /// <summary>
        /// Created and LastChanged are non-nullable, while Completed is nullable.
        /// </summary>
        DateTime? Completed { get; }

        IOperation Operation { get; }

        IPrincipalInformation CompletedBy { get; }

        string CompletionReason { get; }

        /// <summary>
        /// Approvers are plain object information, while CompletedBy carries principal details.
        /// </summary>
        IEnumerable<IObjectInformation> Approvers { get; }

        IWorkflowDefinition Workflow { get; }

        string WorkflowInstanceID { get; }

        string CurrentActivity { get; }

        string WorkflowInstanceData { get; }
    }
}
