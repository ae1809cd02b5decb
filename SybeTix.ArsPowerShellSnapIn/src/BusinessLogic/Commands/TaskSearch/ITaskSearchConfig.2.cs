/*
 * Holds the criteria for a task search: ID lists, operation type, task type and status, the
 * created and completed periods, approver and completer conditions, attribute conditions, and the
 * size and page limits.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearchConfig
    {
        /// <summary>
        /// Each ID criterion is a sequence, so it can carry several values.
        /// </summary>
        IEnumerable<string> TaskID { get; }
        IEnumerable<string> WorkflowTaskID { get; }
        IEnumerable<string> OperationID { get; }
        IEnumerable<string> WorkflowDefinitionID { get; }

        IEnumerable<OperationType> OperationType { get; }
        IEnumerable<TaskType> TaskType { get; }
        IEnumerable<TaskStatus> TaskStatus { get; }
        IDateInterval CreatedPeriod { get; }
        IDateInterval CompletedPeriod { get; }

        IEnumerable<SecurityIdentifier> ApproverSid { get; }
        /// <summary>
        /// bool? has three states, so null can be told apart from false.
        /// </summary>
        bool? ApproverIsMe { get; }

        IEnumerable<SecurityIdentifier> CompletedBySid { get; }
        bool? CompletedByMe { get; }

        IEnumerable<string> ChangedAttributes { get; }
        IEnumerable<IAttributeValueConstraint> AttributeConstraints { get; }

        int SizeLimit { get; }

        int PageSize { get; }
    }
}
