/*
 * Describes an approval task as an XML element in the V10 messages namespace, mapped field by
 * field by XmlSerializer. Scalar identity and state values become attributes, text values and
 * nested objects become child elements, and each array gets a wrapper element with one named child
 * per item. The same class is the ApprovalTask item in the task lists of both the task search and
 * operation search responses. It embeds an XmlOperationFragment and a list of
 * XmlTaskNotificationStatusRecord entries, both defined alongside it.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.ApprovalTask, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlApprovalTask : XmlArsVersioningSupport
	{
		[XmlAttribute ("guid")]
		public string													Guid;
		
		[XmlAttribute ("type")]
		public string													Type;

		[XmlAttribute ("operation")]
		public string													OperationGuid;

		[XmlElement ("Definition")]
		public string													Definition;

		[XmlAttribute ("workflowTask")]
		public string													WorkflowTaskID;

		[XmlAttribute ("id")]
		public string													ID;

		[XmlAttribute ("status")]
		public string													Status;

		/// <summary>
		/// Times are kept as strings, so the serializer copies whatever text it reads without
		/// parsing or checking a date format.
		/// </summary>
		[XmlAttribute ("creationTime")]
		public string													CreationTime;

		[XmlAttribute ("modificationTime")]
		public string													ModificationTime;

		[XmlAttribute ("completionTime")]
		public string													CompletionTime;

		[XmlElement ("ApprovalExpirationTime")]
		public string													ApprovalExpirationTime;

		[XmlElement ("EscalationCause")]
		public string													EscalationCause;

		[XmlElement ("Delegated")]
		public string													Delegated;

		/// <summary>
		/// Value-type members such as this int and the bool below are always written, as 0 or false
		/// when unset. When the element is absent on read, they come back as 0 or false.
		/// </summary>
		[XmlElement ("EscalationLevelNumber")]
		public int														EscalationLevelNumber;

		[XmlArray ("Levels")]
		[XmlArrayItem ("Level")]
		public EscalationLevel[]										Levels;

		[XmlElement ("RFIAllowRequestEdit")]
		public bool														RFIAllowRequestEdit;

		[XmlArray ("RFIAttributeNames")]
		[XmlArrayItem ("RFIAttributeName")]
		public XmlArsAttributeName[]									RFIAttributeNames;

		[XmlArray ("RFIButtons")]
		[XmlArrayItem ("RFIButton")]
		public ActionButtonDefinition[]									RFIButtons;

		[XmlElement ("RFIActivatedButton")]
		public RFIActivatedButton										RFIActivatedButton;

		[XmlArray ("RFIModifiedAttributes")]
		[XmlArrayItem ("RFIModifiedAttribute")]
		public XmlArsAttribute[]										RFIModifiedAttributes;

		[XmlElement ("ActivityName")]
		public string													ActivityName;

		[XmlElement ("Title")]
		public string													Title;

		[XmlArray ("TargetObjectAttributes")]
		[XmlArrayItem ("TargetObjectAttribute")]
		public XmlArsAttribute[]										TargetObjectAttributes;

		[XmlElement ("CompletedBy")]
		public InitiatorInformation										CompletedBy;

		[XmlElement ("CompletionReason")]
		public string													CompletionReason;

		[XmlArray ("Approvers")]
		[XmlArrayItem ("Approver")]
		public ObjectInformation[]										Approvers;

		/// <summary>
		/// Holds at most one embedded request, whose concrete class is chosen by the request
		/// element's name inside the fragment.
		/// </summary>
		[XmlElement ("OperationFragment")]
		public XmlOperationFragment										OperationFragment;

		[XmlArray ("NotificationStatus")]
		[XmlArrayItem ("StatusRecord")]
		public XmlTaskNotificationStatusRecord[]						NotificationStatus;
	}
}
