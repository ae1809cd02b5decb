/*
 * Builds single-criterion operation filters through the generic filter factory. Type and status
 * enums are converted to server strings by the injected converters. Initiator and target
 * identities compare one property, chosen by which part of the identity is set. When neither part
 * is set they return null, which FilterAggregator drops from an Or.
 */
using SybeTixServer.Workflow;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.SearchFilters
{
    /// <summary>
    /// Creates and initializes Workflow.WorkflowObjectFilter instances for operations.
    /// </summary>
    class OperationFilterFactory : IOperationFilterFactory
    {
        public OperationFilterFactory(IFilterFactory filterFactory,
            IOperationTypeConverter typeConverter, IOperationStatusConverter statusConverter)
        {
            this.filterFactory = filterFactory;
            this.typeConverter = typeConverter;
            this.statusConverter = statusConverter;
        }

        WorkflowObjectFilter IOperationFilterFactory.CreateOperationTypeFilter(OperationType operationType)
        {
            return filterFactory.CreatePropertyEqualityFilter(
                OperationPropertyNames.OperationType,
                typeConverter.ConvertToString(operationType));
        }

        WorkflowObjectFilter IOperationFilterFactory.CreateOperationStatusFilter(OperationStatus operationStatus)
        {
            return filterFactory.CreatePropertyEqualityFilter(
                OperationPropertyNames.OperationStatus,
                statusConverter.ConvertToString(operationStatus));
        }

        WorkflowObjectFilter IOperationFilterFactory.
            CreateInitiatedByFilter(SidOrGuid initiatedBy)
        {
            // The GUID is checked first, so when both are set only InitiatorGuid is compared and
            // the SID is ignored. Guid.ToString uses the hyphenated 8-4-4-4-12 hex form.
            if (initiatedBy.Guid != null)
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.InitiatorGuid, initiatedBy.Guid.Value.ToString());

            if (initiatedBy.Sid != null)
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.InitiatorSid, initiatedBy.Sid.ToString());

            return null;
        }

        WorkflowObjectFilter IOperationFilterFactory.
            CreateTargetObjectFilter(GuidOrDN targetObject)
        {
            // The order here is the reverse of the initiator case: the DN wins over the GUID when
            // both are set. The DN must match exactly, unlike the suffix match used for parent
            // containers.
            if (targetObject.DN != null)
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.TargetDN, targetObject.DN);

            if (targetObject.Guid != null)
                return filterFactory.CreatePropertyEqualityFilter(OperationPropertyNames.TargetGuid, targetObject.Guid.Value.ToString());

            return null;
        }
        
        private readonly IFilterFactory filterFactory;
        private readonly IOperationTypeConverter typeConverter;
        private readonly IOperationStatusConverter statusConverter;
    }
}
