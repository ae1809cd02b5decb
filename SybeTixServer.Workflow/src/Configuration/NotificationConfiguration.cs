/*
 * Describes one notification: the event that triggers it, who receives it, the message template,
 * delivery modes, an optional schedule and a delay, all shaped for XmlSerializer. Null-rejecting
 * collections hold configurations and recipients, and the template supplies default ASPX text per
 * event name and normalizes line breaks. Delay reaches XML only as a tick count through
 * DelayTicks. A group membership change filter is defined alongside.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer.Common.Services.Configuration.Notifications;
using System.Collections.ObjectModel;

namespace SybeTixServer.Common.Services.Configuration
{
    public class NotificationConfiguration
    {
        #region Private data members
        /// <summary>
        /// Each new instance gets a fresh GUID; deserialization and Clone overwrite it with the
        /// stored one.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        private string _event;
        /// <summary>
        /// Read-only and without a setter, so XmlSerializer fills the existing list through the
        /// getter rather than replacing it.
        /// </summary>
        private readonly NotificationRecipientCollection _recipients = new NotificationRecipientCollection();
        /// <summary>
        /// Starts non-null, so MessageTemplate yields an object even when the XML has no template
        /// element.
        /// </summary>
        private NotificationMessageTemplate _template = new NotificationMessageTemplate();
        private NotificationModes _mode;
        private NotificationSchedule _schedule;
        private TimeSpan _delay;
        #endregion

        #region Public XML serialization members

        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string Event
        {
            get { return _event; }
            // Only values that pass ExceptionHelpers.ThrowIfNull are stored, yet the field starts
            // as null, so Event reads null until it is first set.
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _event = value;
            }
        }

        public NotificationRecipientCollection Recipients
        {
            get { return _recipients; }
        }

        public NotificationMessageTemplate MessageTemplate
        {
            get { return _template; }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _template = value;
            }
        }

        [XmlAttribute("modes")]
        public NotificationModes Modes
        {
            get { return _mode; }
            set { _mode = value; }
        }

        /// <summary>
        /// Ignored by XmlSerializer; DelayTicks carries the same value, so a five-minute delay is
        /// written as delay="3000000000".
        /// </summary>
        [XmlIgnore]
        public TimeSpan Delay
        {
            get
            {
                return _delay;
            }
            set
            {
                _delay = value;
            }
        }

        public NotificationSchedule Schedule
        {
            get { return _schedule; }
            set { _schedule = value; }
        }

        #endregion

        /// <summary>
        /// A copy with its own recipient list; the recipients, template and schedule are shared.
        /// </summary>
        public NotificationConfiguration Clone()
        {
            NotificationConfiguration clone = new NotificationConfiguration();
            // Copying the GUID gives the clone the same identity, replacing the fresh one its
            // constructor made.
            clone._guid = _guid;
            clone._event = _event;
            // The field is readonly, so recipients are added one by one; later adds or removes on
            // either list leave the other list unchanged.
            foreach (NotificationRecipient recipient in _recipients)
                clone._recipients.Add(recipient);
            clone._template = _template;
            clone._mode = _mode;
            clone._schedule = _schedule;
            clone._delay = _delay;
            return clone;
        }

        #region Additional public XML serialization members
        [XmlAttribute("delay")]
        public long DelayTicks
        {
            get { return _delay.Ticks; }
            set
            {
                // Any long is accepted, and a negative tick count yields a negative delay.
                _delay = new TimeSpan(value);
            }
        }
        #endregion
    }

    public class NotificationConfigurationCollection : Collection<NotificationConfiguration>
    {
        /// <summary>
        /// Add, Insert and indexer assignment all pass through these two overrides, so null never
        /// enters the collection.
        /// </summary>
        protected override void InsertItem(int index, NotificationConfiguration item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, NotificationConfiguration item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }
    }

    // Holds the message template used to generate a notification message.
    public class NotificationMessageTemplate
    {
        private string _aspxCode;

        /// <summary>
        /// Kept out of XML by XmlIgnore; AspxCode carries the serialized template content.
        /// </summary>
        [Obsolete]
        [XmlIgnore]
        public System.Xml.XmlDocument Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        private System.Xml.XmlDocument _subject;

        [Obsolete]
        [XmlIgnore]
        public System.Xml.XmlDocument Body
        {
            get { return _body; }
            set { _body = value; }
        }

        private System.Xml.XmlDocument _body;

        /// <summary>
        /// Both default builders ignore eventType and return a new document on each call, built
        /// from the same fixed markup.
        /// </summary>
        [Obsolete]
        public static System.Xml.XmlDocument GetDefaultSubject(string eventType)
        {
            string defaultSubject =
                @"<Subject><placeholder/></Subject>";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(defaultSubject);

            return doc;
        }

        [Obsolete]
        public static System.Xml.XmlDocument GetDefaultBody(string eventType)
        {
            string defaultBody =
                @"<Body><placeholder/></Body>";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(defaultBody);

            return doc;
        }

        /// <summary>
        /// An ordinal, case-sensitive match on the event name; any other value, including null or a
        /// differently cased name, falls to the TaskCreated template: "taskcreated" and "Unknown"
        /// both return TaskCreated.
        /// </summary>
        public static string GetDefaultAspxCode(string eventType)
        {
            switch (eventType)
            {
                case "OperationCompleted":
                    return MailNotificationTemplates.OperationCompleted;

                case "OperationDenied":
                    return MailNotificationTemplates.OperationDenied;

                case "OperationFailed":
                    return MailNotificationTemplates.OperationFailed;

                case "TaskApproved":
                    return MailNotificationTemplates.TaskApproved;

                case "TaskCreated":
                    return MailNotificationTemplates.TaskCreated;

                case "TaskRejected":
                    return MailNotificationTemplates.TaskRejected;

                case "ReviewStarted":
                    return MailNotificationTemplates.GroupReviewStarted;

                case "ReviewPeriodFinished":
                    return MailNotificationTemplates.GroupReviewFinished;

                case "RemindingNeeded":
                    return MailNotificationTemplates.GroupReviewRemindingNeeded;

                case "NoOwnerGroupsDetected":
                    return MailNotificationTemplates.GroupNoOwnerDetected;

                default:
                    return MailNotificationTemplates.TaskCreated;
            }
        }

        [XmlElement("AspxCode")]
        public string AspxCode
        {
            get { return _aspxCode; }
            set
            {
                // Null is stored as is. Otherwise every \r is removed first so that existing CRLF
                // pairs are not doubled, then each \n becomes \r\n: "a\r\nb\rc\n" becomes
                // "a\r\nbc\r\n", so a lone \r is dropped rather than converted.
                if (null == value)
                {
                    _aspxCode = null;
                    return;
                }

                // Normalize line breaks to CRLF
                _aspxCode = value.Replace("\r", "").Replace("\n", "\r\n");
            }
        }
    }

    /// <summary>
    /// XmlSerializer uses GroupMembershipChange as this type's XML name.
    /// </summary>
    [XmlType("GroupMembershipChange")]
    public class GroupMembershipChangeOperationFilter : OperationFilter, IOperationFilterObjectClass
    {
        /// <summary>
        /// Defaults to "group", so ObjectClass has a value even when the XML has no objectClass
        /// attribute.
        /// </summary>
        private string _objectClass = "group";
        private readonly ScopeFilterCollection _members = new ScopeFilterCollection();

        [XmlAttribute("objectClass")]
        public string ObjectClass
        {
            get { return _objectClass; }
            set
            {
                ExceptionHelpers.ThrowIfNull(value);
                _objectClass = value;
            }
        }

        /// <summary>
        /// Exposed without a setter, so members are added to the one list created with the filter.
        /// </summary>
        public ScopeFilterCollection Members
        {
            get { return _members; }
        }

        public override string OperationType
        {
            get
            {
                return "GroupMembershipChange";
            }
        }

        public override bool IsValid()
        {
            // Any combination of values is considered a valid filter
            return true;
        }
    }
}
