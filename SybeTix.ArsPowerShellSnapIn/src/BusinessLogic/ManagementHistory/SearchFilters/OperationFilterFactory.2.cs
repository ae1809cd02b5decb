/*
 * Builds single-value operation filters on top of IFilterFactory. Enum criteria are turned into
 * the stored strings by the injected type and status converters before an equality filter is made.
 * Identity criteria carry two alternative keys, and only one of them is used per value. Returning
 * null when neither key is set lets the aggregator drop that entry.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    internal class OperationFilterFactory : IOperationFilterFactory
    {
        private readonly IFilterFactory filterFactory;
        private readonly IOperationTypeConverter typeConverter;
        private readonly IOperationStatusConverter statusConverter;

        public OperationFilterFactory(IFilterFactory filterFactory, IOperationTypeConverter typeConverter, IOperationStatusConverter statusConverter)
        {
            this.filterFactory = filterFactory;
            this.typeConverter = typeConverter;
            this.statusConverter = statusConverter;
        }

        WorkflowObjectFilter IOperationFilterFactory.CreateOperationTypeFilter(OperationType operationType)
        {
            return this.filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.OperationType,
                typeConverter.ConvertToString(operationType));
        }

        WorkflowObjectFilter IOperationFilterFactory.CreateOperationStatusFilter(OperationStatus operationStatus)
        {
            return this.filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.OperationStatus,
                this.statusConverter.ConvertToString(operationStatus));
        }

        /// <summary>
        /// The GUID takes priority: when both are set, only InitiatorGuid is compared and the SID
        /// is ignored.
        /// </summary>
        WorkflowObjectFilter IOperationFilterFactory.CreateInitiatedByFilter(SidOrGuid initiatedBy)
        {
            if (initiatedBy.Guid != null)
            {
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.InitiatorGuid,
                    initiatedBy.Guid.Value.ToString());
            }

            if (initiatedBy.Sid != null)
            {
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.InitiatorSid,
                    initiatedBy.Sid.ToString());
            }

            // With neither key set the entry yields null. If every entry does, the combined filter
            // is null and the criterion adds no constraint.
            return null;
        }

        /// <summary>
        /// The DN takes priority over the GUID, the reverse of the order used for initiators.
        /// </summary>
        WorkflowObjectFilter IOperationFilterFactory.CreateTargetObjectFilter(GuidOrDN targetObject)
        {
            if (targetObject.DN != null)
            {
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.TargetDN, targetObject.DN);
            }

            if (targetObject.Guid != null)
            {
                // The GUID is compared as its string form, the same as the initiator GUID.
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.TargetGuid, targetObject.Guid.Value.ToString());
            }

            return null;
        }
    }
}
