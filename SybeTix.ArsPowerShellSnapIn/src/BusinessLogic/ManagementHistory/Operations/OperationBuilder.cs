/*
 * Assembles one IOperation from an XmlOperation. The request, initiator and target go to their
 * builders, and the type and status strings go to their converters. Creation time is parsed and
 * converted to local time. Completion time comes from ModificationTime only when the status is not
 * Pending. The operation GUID is parsed only when a GUID string is present.
 */
using System;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class OperationBuilder : IOperationBuilder
	{
		private readonly IOperationRequestBuilder requestBuilder;
		private readonly IObjectInformationBuilder informationBuilder;

		private readonly IOperationTypeConverter typeConverter;
		private readonly IOperationStatusConverter statusConverter;

		public OperationBuilder(IOperationRequestBuilder requestBuilder, IObjectInformationBuilder informationBuilder, IOperationTypeConverter operationTypeConverter, IOperationStatusConverter operationStatusConverter)
		{
			this.requestBuilder = requestBuilder;
			this.informationBuilder = informationBuilder;
			typeConverter = operationTypeConverter;
			statusConverter = operationStatusConverter;
		}

		public IOperation CreateOperation(XmlOperation xmlOperation)
		{
			var request = requestBuilder.CreateOperationRequest(xmlOperation.OperationRequest);
			var initiator = informationBuilder.CreatePrincipalInformation(xmlOperation.Initiator);
			var target = informationBuilder.CreateObjectInformation(xmlOperation.Target);
			var type = typeConverter.ConvertFromString(xmlOperation.Type);
			var status = statusConverter.ConvertFromString(xmlOperation.Status);
			// DateTime.Parse uses the current culture and throws FormatException on an unparsable
			// string, so a malformed timestamp aborts the whole operation.
			var completionTime = (status == OperationStatus.Pending) ? null : (DateTime?)DateTime.Parse(xmlOperation.ModificationTime).ToLocalTime();
			// A null GuidString gives a null Guid; a malformed one makes the Guid constructor
			// throw.
			var guid = (xmlOperation.GuidString != null) ? (Guid?)(new Guid(xmlOperation.GuidString)) : null;
			return
				new Operation(request, initiator, target, type, status, guid,
				              xmlOperation.ID, xmlOperation.TaskCount,
				              DateTime.Parse(xmlOperation.CreationTime).ToLocalTime(), completionTime);
		}
	}
}
