/*
 * Holds the criteria for one task search as plain settable properties. TaskSearchConfigBuilder
 * fills them, the request builder and filter builder read them, and TaskSearcher uses SizeLimit to
 * decide whether to cap the results.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSearchConfig : ITaskSearchConfig
    {
        /// <summary>
        /// Null here means the criterion was not given. The builder sets the two workflow ID lists
        /// to empty sequences instead.
        /// </summary>
        public IEnumerable<string> TaskID { get; set; }
        public IEnumerable<string> WorkflowTaskID { get; set; }
        public IEnumerable<string> OperationID { get; set; }
        public IEnumerable<string> WorkflowDefinitionID { get; set; }

        public IEnumerable<OperationType> OperationType { get; set; }
        public IEnumerable<TaskType> TaskType { get; set; }
        public IEnumerable<TaskStatus> TaskStatus { get; set; }

        public IDateInterval CreatedPeriod { get; set; }
        public IDateInterval CompletedPeriod { get; set; }

        public IEnumerable<SecurityIdentifier> ApproverSid { get; set; }
        /// <summary>
        /// Null when the switch was absent, so it stays distinct from an explicit false.
        /// </summary>
        public bool?                           ApproverIsMe { get; set; }

        public IEnumerable<SecurityIdentifier> CompletedBySid { get; set; }
        public bool?                           CompletedByMe { get; set; }

        public IEnumerable<string>                     ChangedAttributes { get; set; }
        public IEnumerable<IAttributeValueConstraint>  AttributeConstraints { get; set; }

        /// <summary>
        /// 0 means no cap: TaskSearcher adds a limit only when this is positive. PageSize is
        /// derived from SizeLimit and the default page size.
        /// </summary>
        public int SizeLimit { get; set; }
        public int PageSize { get; set; }
    }
}
