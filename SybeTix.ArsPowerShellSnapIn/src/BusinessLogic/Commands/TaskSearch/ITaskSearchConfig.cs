/*
 * Holds task search criteria: task and operation IDs, operation and task types, statuses, created
 * and completed periods, approver and completer SIDs, changed attributes and value constraints,
 * plus size and page limits.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearchConfig
    {
        IEnumerable<string> TaskID { get; }
        IEnumerable<string> OperationID { get; }
        IEnumerable<OperationType> OperationType { get; }
        IEnumerable<TaskType> TaskType { get; }
        IEnumerable<TaskStatus> TaskStatus { get; }
        IDateInterval CreatedPeriod { get; }
        IDateInterval CompletedPeriod { get; }
        IEnumerable<SecurityIdentifier> ApproverSid { get; }
        /// <summary>
        /// ApproverIsMe and CompletedByMe are nullable bools: true, false or not set.
        /// </summary>
        bool? ApproverIsMe { get; }
        IEnumerable<SecurityIdentifier> CompletedBySid { get; }
        bool? CompletedByMe { get; }
        IEnumerable<string> ChangedAttributes { get; }
        IEnumerable<IAttributeValueConstraint> AttributeConstraints { get; }
        /// <summary>
        /// SizeLimit matches the int that ITaskSequenceFactory.Limit takes, while PageSize is kept
        /// separately.
        /// </summary>
        int SizeLimit { get; }
        int PageSize { get; }
    }
}
