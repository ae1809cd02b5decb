/*
 * Extends Task with an ApprovalDefinition and a workflow task Guid, and converts between this
 * object and the XmlNotificationTask form. FromXmlObject builds a task from the XML object and
 * parses only the fields that are present. ToXmlObject writes the base task state plus the
 * notification-specific fields back out. Clone goes through the protected copy constructor, so the
 * base Task fields are copied as well.
 */
using System;
using System.Xml;

using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public class NotificationTask : Task
    {
        public NotificationTask()
        {
        }

        /// <summary>
        /// The Definition reference is copied as is, not deep-copied, so the source and the clone
        /// share one ApprovalDefinition.
        /// </summary>
        protected NotificationTask(NotificationTask source) : base(source)
        {
            _definition = source.Definition;
            _workflowTaskID = source.WorkflowTaskID;
        }

        public override string Type
        {
            get
            {
                return "NotificationTask";
            }
        }

        /// <summary>
        /// Gets or sets approval definition for notification task.
        /// </summary>
        public ApprovalDefinition Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        /// <summary>
        /// Gets or sets workflow task guid for the notification task.
        /// </summary>
        public Guid WorkflowTaskID
        {
            get { return _workflowTaskID; }
            set { _workflowTaskID = value; }
        }


        /// <summary>
        /// This method returns Notification task from XML Object.
        /// </summary>
        /// <returns>Notification Task</returns>
        public static NotificationTask FromXmlObject(XmlNotificationTask o)
        {
            NotificationTask t = new NotificationTask();

            // Each string field is parsed only when present, so absent values keep their defaults,
            // such as Guid.Empty. A malformed Guid string makes the Guid constructor throw
            // FormatException.
            if (o.Guid != null)
            {
                t.Guid = new Guid(o.Guid);
            }

            if (o.OperationGuid != null)
            {
                t.OperationGuid = new Guid(o.OperationGuid);
            }

            t.ID = o.ID;
            t.Status = o.Status;
            if (o.CreationTime != null)
            {
                // Utc mode yields UTC-kind values, so the CreationTime setter's ToUniversalTime
                // leaves them unchanged.
                t.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
            }
            if (o.ModificationTime != null)
            {
                t.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
            }
            if (o.CompletionTime != null)
            {
                t.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
            }
            t.CompletedBy = o.CompletedBy;
            t.CompletionReason = o.CompletionReason;
            if (o.Definition != null)
            {
                t.Definition = ApprovalDefinition.FromXml(o.Definition);
            }
            if (o.WorkflowTaskID != null)
            {
                t.WorkflowTaskID = new Guid(o.WorkflowTaskID);
            }

            // Records are appended to the collection the new task already owns; a null array
            // leaves that collection empty.
            if (o.NotificationStatus != null)
            {
                foreach (var xmlNotificationStatusRecord in o.NotificationStatus)
                {
                    t.NotificationStatus.Add(TaskNotificationStatusRecord.FromXmlObject(xmlNotificationStatusRecord));
                }
            }

            return t;
        }

        /// <summary>
        /// This method returns Notification Task to XML Object
        /// </summary>
        /// <returns>XmlNotificationTask</returns>
        public override object ToXmlObject()
        {
            XmlNotificationTask o = new XmlNotificationTask();

            // Guid fields are always written, so an unset Guid is written as the string form of
            // Guid.Empty rather than being omitted.
            o.Guid = Guid.ToString();
            o.OperationGuid = OperationGuid.ToString();
            o.ID = ID;
            o.Status = Status;
            // Type is written, but FromXmlObject does not read it back; Task.FromXmlObject picks
            // the concrete class from the XML object's runtime type.
            o.Type = this.Type;
            if (Definition != null)
            {
                o.Definition = Definition.ToXml();
            }
            o.WorkflowTaskID = WorkflowTaskID.ToString();
            o.CreationTime = XmlConvert.ToString(CreationTime, XmlDateTimeSerializationMode.Utc);
            o.ModificationTime = XmlConvert.ToString(ModificationTime, XmlDateTimeSerializationMode.Utc);
            // CompletionTime is the only optional timestamp; creation and modification times are
            // always written.
            if (CompletionTime != null)
            {
                o.CompletionTime = XmlConvert.ToString(CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
            }
            o.CompletedBy = CompletedBy;
            o.CompletionReason = CompletionReason;
            // With no records the array stays null, which FromXmlObject treats as an empty list.
            if (NotificationStatus.Count > 0)
            {
                o.NotificationStatus = new XmlTaskNotificationStatusRecord[NotificationStatus.Count];
                int i = 0;
                foreach (TaskNotificationStatusRecord status in NotificationStatus)
                {
                    o.NotificationStatus[i++] = status.ToXmlObject();
                }
            }

            return o;
        }


        private ApprovalDefinition _definition;
        private Guid _workflowTaskID = Guid.Empty;

        public override Task Clone()
        {
            return new NotificationTask(this);
        }
    }
}
