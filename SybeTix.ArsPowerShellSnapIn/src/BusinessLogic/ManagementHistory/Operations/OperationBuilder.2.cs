/*
 * Builds one Operation from an XmlOperation by handing each part to an injected collaborator. The
 * request builder handles the request, the information builder handles initiator and target, and
 * the converters handle type and status. The time and GUID strings are parsed here.
 * OperationListBuilder applies that conversion to each element of an array.
 */
using System;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public class OperationBuilder : IOperationBuilder
    {
        public OperationBuilder(IOperationRequestBuilder requestBuilder, IObjectInformationBuilder informationBuilder,
                                IOperationTypeConverter operationTypeConverter,
                                IOperationStatusConverter operationStatusConverter)
        {
            this.requestBuilder = requestBuilder;
            this.informationBuilder = informationBuilder;
            this.typeConverter = operationTypeConverter;
            this.statusConverter = operationStatusConverter;
        }
        
        public IOperation CreateOperation(XmlOperation xmlOperation)
        {
            // The request builder throws ArgumentNullException when OperationRequest is null, so
            // the whole operation fails to build.
            IOperationRequest request = requestBuilder.CreateOperationRequest(xmlOperation.OperationRequest);
            IPrincipalInformation initiator = informationBuilder.CreatePrincipalInformation(xmlOperation.Initiator);
            IObjectInformation target = informationBuilder.CreateObjectInformation(xmlOperation.Target);
            OperationType type = typeConverter.ConvertFromString(xmlOperation.Type);
            OperationStatus status = statusConverter.ConvertFromString(xmlOperation.Status);
            // Pending gives no completion time. Every other status, including Failed or Denied,
            // parses ModificationTime. A time string with no offset parses as Unspecified, which
            // ToLocalTime treats as UTC, so it is shifted to the machine's zone. A malformed
            // string throws FormatException.
            DateTime? completed = status == OperationStatus.Pending ? new DateTime?() : DateTime.Parse(xmlOperation.ModificationTime).ToLocalTime();
            // A null GuidString gives a null Guid. A non-null string not in a GUID format makes
            // the Guid constructor throw.
            return new Operation(request, initiator, target, type, status,
                (xmlOperation.GuidString != null) ? new Guid(xmlOperation.GuidString) : new Guid?(), xmlOperation.ID, xmlOperation.TaskCount,
                                    DateTime.Parse(xmlOperation.CreationTime).ToLocalTime(), // creation time in local timezone
                                    completed);
        }
        
        private readonly IOperationRequestBuilder requestBuilder;
        private readonly IObjectInformationBuilder informationBuilder;
        private readonly IOperationTypeConverter typeConverter;
        private readonly IOperationStatusConverter statusConverter;
    }
    
    public class OperationListBuilder : IOperationListBuilder 
    {
        public OperationListBuilder(IOperationBuilder operationBuilder)
        {
            this.operationBuilder = operationBuilder;
        }
        
        public System.Collections.Generic.IEnumerable<IOperation> CreateOperationList(XmlOperation[] xmlOperations)
        {
            var result = new System.Collections.Generic.List<IOperation>();
            // A null array yields an empty list. One element that fails to convert aborts the
            // whole list.
            if (xmlOperations != null)
            {
                foreach (var op in xmlOperations)
                {
                    result.Add(operationBuilder.CreateOperation(op));
                }
            }
            return result;
        }
        
        private readonly IOperationBuilder operationBuilder;
    }
}
