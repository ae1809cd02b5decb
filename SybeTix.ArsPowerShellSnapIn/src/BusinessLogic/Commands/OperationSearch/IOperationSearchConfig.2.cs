/*
 * Holds every criterion for an operation search. Most criteria are sequences, so one criterion can
 * match several values. The rest are two date intervals, a nullable InitiatedByMe flag, and
 * integer SizeLimit and PageSize settings.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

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
        /// Nullable, so this criterion has a third state, null, besides true and false.
        /// </summary>
        bool? InitiatedByMe { get; }
        int SizeLimit { get; }
        int PageSize { get; }
    }
}
