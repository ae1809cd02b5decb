/*
 * Holds the criteria for searching operations: IDs, types, statuses, initiated and completed
 * periods, initiators, targets, parent containers, object classes, changed attributes and value
 * constraints, plus size and page limits.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationSearchConfig
    {
        IEnumerable<string> OperationID { get; }
        IEnumerable<OperationType> OperationType { get; }
        IEnumerable<OperationStatus> OperationStatus { get; }
        IDateInterval InitiatedPeriod { get; }
        IDateInterval CompletedPeriod { get; }
        IEnumerable<SidOrGuid> InitiatedBy { get; }
        IEnumerable<GuidOrDN> TargetObject { get; }
        IEnumerable<string> ParentContainerDN { get; }
        IEnumerable<string> TargetObjectClass { get; }
        IEnumerable<string> ChangedAttributes { get; }
        IEnumerable<IAttributeValueConstraint> AttributeConstraints { get; }
        /// <summary>
        /// InitiatedByMe is a nullable bool, giving three states: true, false or not set.
        /// </summary>
        bool? InitiatedByMe { get; }
        /// <summary>
        /// SizeLimit matches the int that IOperationSequenceFactory.Limit takes; PageSize is kept
        /// as a separate value.
        /// </summary>
        int SizeLimit { get; }
        int PageSize { get; }
    }
}
