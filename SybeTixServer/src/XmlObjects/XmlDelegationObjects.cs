/*
 * Holds two helper shapes used inside task messages: a per-notification delivery status record,
 * which XmlApprovalTask lists under NotificationStatus, and a level number paired with that
 * level's approvers. Neither class has an XmlRoot, so when nested, their element names come from
 * the containing member.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	public class XmlTaskNotificationStatusRecord
	{
		[XmlAttribute ("configGuid")]
		public Guid										NotificationConfigGuid;

		[XmlAttribute ("event")]
		public string									Event;
		[XmlAttribute ("lastError")]
		public string									LastError;
		[XmlAttribute ("scheduleSendCount")]
		public int										ScheduleSendCount;
		[XmlAttribute ("delayedSendPending")]
		public bool										DelayedSendPending;
		[XmlAttribute ("active")]
		public bool										Active;

		/// <summary>
		/// With no serialization attributes, each address array is written as an element named
		/// after the field, holding one child per address named after its item type.
		/// </summary>
		public XmlMailAddress[]							Addresses;
		public XmlMailAddress[]							CcAddresses;
		public XmlMailAddress[]							BccAddresses;

	}

	public class XmlLevelApprovers
	{
		[XmlAttribute ("levelNumber")]
		public int										LevelNumber;
		[XmlArray ("Approvers")]
		[XmlArrayItem ("Approver")]
		public ObjectInformation[]						Approvers;
	}
}
