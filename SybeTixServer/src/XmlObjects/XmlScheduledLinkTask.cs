/*
 * Describes a scheduled link task between a member and a group as an XML element; it is one of the
 * four task kinds listed in the task and operation search responses. Identity, timing and state
 * are attributes. Member and group details, completion details and the embedded
 * XmlOperationFragment are child elements.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.ScheduledLinkTask, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlScheduledLinkTask
	{
		[XmlAttribute ("guid")]
		public string													Guid;
		
		[XmlAttribute ("type")]
		public string													Type;

		[XmlAttribute ("operation")]
		public string													OperationGuid;

		/// <summary>
		/// The member and group appear twice: as ObjectInformation elements here and as the plain
		/// memberId and groupId attribute strings. Nothing here keeps the two in step.
		/// </summary>
		[XmlElement ("MemberInformation")]
		public ObjectInformation										MemberInfo;

		[XmlElement ("GroupInformation")]
		public ObjectInformation										GroupInfo;

		[XmlAttribute ("memberId")]
		public string													MemberID;

		[XmlAttribute ("groupId")]
		public string													GroupID;

		[XmlAttribute ("startTime")]
		public string													StartTime;

		[XmlAttribute ("endTime")]
		public string													EndTime;

		/// <summary>
		/// Unlike the string guid attributes above, this is a System.Guid, so reading fails if the
		/// attribute text is not a valid GUID.
		/// </summary>
		[XmlAttribute ("serverGuid")]
		public Guid														ServerGuid;

		[XmlAttribute ("id")]
		public string													ID;

		[XmlAttribute ("status")]
		public string													Status;

		[XmlAttribute ("creationTime")]
		public string													CreationTime;

		[XmlAttribute ("modificationTime")]
		public string													ModificationTime;

		[XmlAttribute ("completionTime")]
		public string													CompletionTime;

		[XmlElement ("CompletedBy")]
		public InitiatorInformation										CompletedBy;

		[XmlElement ("CompletionReason")]
		public string													CompletionReason;

		[XmlElement ("OperationFragment")]
		public XmlOperationFragment										OperationFragment;
	}
}
