/*
 * Serialized record of a notification task: identifiers, the owning operation and workflow task,
 * status, timestamps, who completed it and why, and a per-recipient notification status list.
 * Identifiers and times are plain strings, so no format is checked when reading.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("NotificationTask", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlNotificationTask
    {
        /// <summary>
        /// Kept as a raw string, unlike XmlOperation's parsed Guid, so a malformed value reads
        /// without error.
        /// </summary>
        [XmlAttribute("guid")]
        public string Guid;


        [XmlAttribute("type")]
        public string Type;


        [XmlAttribute("operation")]
        public string OperationGuid;


        /// <summary>
        /// Held as the Definition element's text, not as a structured type.
        /// </summary>
        [XmlElement("Definition")]
        public string Definition;


        [XmlAttribute("workflowTask")]
        public string WorkflowTaskID;


        [XmlAttribute("id")]
        public string ID;


        [XmlAttribute("status")]
        public string Status;


        [XmlAttribute("creationTime")]
        public string CreationTime;


        [XmlAttribute("modificationTime")]
        public string ModificationTime;


        [XmlAttribute("completionTime")]
        public string CompletionTime;


        [XmlElement("CompletedBy")]
        public InitiatorInformation CompletedBy;


        [XmlElement("CompletionReason")]
        public string CompletionReason;


        /// <summary>
        /// Status records in a NotificationStatus wrapper. If the element is absent, the field
        /// stays null.
        /// </summary>
        [XmlArray("NotificationStatus")]
        [XmlArrayItem("StatusRecord")]
        public XmlTaskNotificationStatusRecord[] NotificationStatus;
    }
}
