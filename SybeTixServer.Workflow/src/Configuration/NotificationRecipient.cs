/*
 * Defines the kinds of recipient a notification can target, an SMTP address or a participant type,
 * under a common base that XmlSerializer can resolve to either subclass, plus a collection that
 * refuses null. The SMTP recipient stores a MailAddress and converts it to and from the XML
 * address form through ArsMailMessage on every access.
 */
using System.Net.Mail;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using System.Collections.ObjectModel;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
    /// <summary>
    /// Needed so that a collection typed as the base class can read and write both subclasses.
    /// </summary>
    [XmlInclude(typeof(SmtpAddressNotificationRecipient))]
    [XmlInclude(typeof(ParticipantNotificationRecipient))]
    public abstract class NotificationRecipient
    {
    }

    public class NotificationRecipientCollection : Collection<NotificationRecipient>
    {
        protected override void InsertItem(int index, NotificationRecipient item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, NotificationRecipient item)
        {
            ExceptionHelpers.ThrowIfNull(item, "item");
            base.SetItem(index, item);
        }
    }

    public class SmtpAddressNotificationRecipient : NotificationRecipient
    {
        private MailAddress _address;

        [XmlIgnore]
        public MailAddress Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// No XML form is cached: each get builds a new XmlMailAddress, and each set replaces the
        /// stored MailAddress.
        /// </summary>
        public XmlMailAddress XmlAddress
        {
            get
            {
                return ArsMailMessage.MailAddressToXmlMailAddress(_address);
            }
            set
            {
                _address = ArsMailMessage.XmlMailAddressToMailAddress(value);
            }
        }
    }

    public class ParticipantNotificationRecipient : NotificationRecipient
    {
        public string ParticipantType
        {
            get { return _participantType; }
            set { _participantType = value; }
        }

        private string _participantType;
    }
}
