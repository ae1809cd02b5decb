/*
 * A task that holds member and group object information, optional start and end times and a server
 * GUID, and converts to and from its XML object. The protected copy constructor backs Clone: the
 * base copies the common task fields, then this type's own fields are added. ToXmlObject writes
 * times as UTC XML strings and builds member and group IDs from a SID or GUID. FromXmlObject
 * parses only the values that are present, so missing ones keep what a new task holds.
 */
using System;
using System.Security.Principal;

namespace SybeTixServer.Common.Services {
    public class ScheduledLinkTask : Task {
        private ObjectInformation _memberInfo;
        private ObjectInformation _groupInfo;
        private DateTime? _startTime;
        private DateTime? _endTime;
        private Guid _serverGuid;

        public ScheduledLinkTask() : base() { }

        /// <summary>
        /// The base constructor runs first and copies the common task fields. Only the fields this
        /// type adds are assigned here.
        /// </summary>
        protected ScheduledLinkTask(ScheduledLinkTask source)
            : base(source) {
            MemberInfo = source.MemberInfo;
            GroupInfo = source.GroupInfo;
            StartTime = source.StartTime;
            EndTime = source.EndTime;
            ServerGuid = source.ServerGuid;
        }

        public override string Type {
            get { return "ScheduledLinkTask"; }
        }

        public ObjectInformation MemberInfo {
            get { return _memberInfo; }
            set { _memberInfo = value; }
        }

        public ObjectInformation GroupInfo {
            get { return _groupInfo; }
            set { _groupInfo = value; }
        }

        public DateTime? StartTime {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public DateTime? EndTime {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public Guid ServerGuid {
            get { return _serverGuid; }
            set { _serverGuid = value; }
        }

        public override Task Clone() {
            return new ScheduledLinkTask(this);
        }
        public override object ToXmlObject() {
            var result = new SybeTixServer.XmlObjects.XmlScheduledLinkTask();

            result.Guid = this.Guid.ToString();
            result.OperationGuid = this.OperationGuid.ToString();
            result.ID = this.ID;
            result.Status = this.Status;
            result.Type = this.Type;
            // Utc mode converts the DateTime to UTC before formatting. Times read back through
            // FromXmlObject in Utc mode are therefore UTC. CompletionTime, StartTime and EndTime
            // are written only when they have a value.
            result.CreationTime = System.Xml.XmlConvert.ToString(this.CreationTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            result.ModificationTime = System.Xml.XmlConvert.ToString(this.ModificationTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            if (this.CompletionTime != null)
                result.CompletionTime = System.Xml.XmlConvert.ToString(this.CompletionTime.Value, System.Xml.XmlDateTimeSerializationMode.Utc);
            result.CompletedBy = this.CompletedBy;
            result.CompletionReason = this.CompletionReason;
            result.MemberInfo = this.MemberInfo;
            result.GroupInfo = this.GroupInfo;
            result.ServerGuid = this.ServerGuid;
            // MemberInfo must be set, since it is dereferenced here. The ID is the SID string when
            // a SID exists and the GUID string otherwise.
            if (this.MemberInfo.ObjectSid != null) {
                result.MemberID = this.MemberInfo.ObjectSidString;
            }
            else {
                result.MemberID = this.MemberInfo.ObjectGuidString;
            }
            // The group ID uses the same rule: the SID string if present, else the GUID string.
            if (this.GroupInfo.ObjectSid != null) {
                result.GroupID = this.GroupInfo.ObjectSidString;
            }
            else {
                result.GroupID = this.GroupInfo.ObjectGuidString;
            }
            if (this.StartTime != null) {
                result.StartTime = System.Xml.XmlConvert.ToString(this.StartTime.Value, System.Xml.XmlDateTimeSerializationMode.Utc);
            }
            if (this.EndTime != null) {
                result.EndTime = System.Xml.XmlConvert.ToString(this.EndTime.Value, System.Xml.XmlDateTimeSerializationMode.Utc);
            }
            return result;
        }

        /// <summary>
        /// Type is not read back because this class always reports "ScheduledLinkTask". MemberID
        /// and GroupID are not parsed either: member and group come from the stored information
        /// objects. A malformed GUID or time string throws FormatException from new Guid or
        /// XmlConvert.ToDateTime.
        /// </summary>
        public static ScheduledLinkTask FromXmlObject(SybeTixServer.XmlObjects.XmlScheduledLinkTask o) {
            var result = new ScheduledLinkTask();

            if (o.Guid != null)
                result.Guid = new Guid(o.Guid);
            if (o.OperationGuid != null)
                result.OperationGuid = new Guid(o.OperationGuid);
            result.ID = o.ID;
            result.Status = o.Status;
            if (o.CreationTime != null)
                result.CreationTime = System.Xml.XmlConvert.ToDateTime(o.CreationTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            if (o.ModificationTime != null)
                result.ModificationTime = System.Xml.XmlConvert.ToDateTime(o.ModificationTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            if (o.CompletionTime != null)
                result.CompletionTime = System.Xml.XmlConvert.ToDateTime(o.CompletionTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            result.CompletedBy = o.CompletedBy;
            result.CompletionReason = o.CompletionReason;
            if (o.MemberInfo != null) {
                result.MemberInfo = o.MemberInfo;
            }
            if (o.GroupInfo != null) {
                result.GroupInfo = o.GroupInfo;
            }
            if (o.ServerGuid != null)
                result.ServerGuid = o.ServerGuid;
            if (o.StartTime != null)
                result.StartTime = System.Xml.XmlConvert.ToDateTime(o.StartTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            if (o.EndTime != null)
                result.EndTime = System.Xml.XmlConvert.ToDateTime(o.EndTime, System.Xml.XmlDateTimeSerializationMode.Utc);
            return result;
        }
    }
}
