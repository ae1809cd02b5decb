using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// One action taken on an operation: who took it, the request and the response.
	/// </summary>
	[XmlRoot (ElementName="OperationActionRecord", Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlOperationActionRecord
	{
		[XmlElement ("Initiator")]
		public InitiatorInformation										Initiator;
		[XmlElement ("ExecuteOperationActionRequest")]
		public XmlExecuteOperationActionRequest							Request;
		[XmlElement ("ExecuteOperationActionResponse")]
		public XmlExecuteOperationActionResponse						Response;
	}

	/// <summary>
	/// An approval definition as it is stored: its levels, request-for-information settings,
	/// mail configuration and notifications.
	/// </summary>
	[XmlRoot (ElementName="ApprovalDefinition", Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlApprovalDefinition : XmlArsVersioningSupport
	{
		[XmlAttribute ("guid")]
		public Guid														Guid;

		[XmlAttribute ("name")]
		public string													Name;

		[XmlElement ("Description")]
		public string													Description;

		[XmlElement ("RFIDefinition")]
		public Common.Services.Configuration.RFIReviewDefinition		RFIDefinition;

		[XmlArray ("EscalationLevels")]
		[XmlArrayItem ("EscalationLevel")]
		public Common.Services.Configuration.EscalationLevelDefinitionCollection EscalationLevels;

		[XmlAttribute ("mailConfiguration")]
		public string													MailConfigurationGuidString;

		[XmlElement ("WebInterfaceUrl")]
		public string													WebInterfaceUrl;

		[XmlElement ("Notifications")]
		public Common.Services.Configuration.NotificationConfigurationCollection Notifications;
	}
}
