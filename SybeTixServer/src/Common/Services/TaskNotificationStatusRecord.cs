/*
 * Records the status of one task notification. It keeps the notification configuration GUID and
 * event, To, CC and BCC recipient lists, the last error, a scheduled send count, and delayed-send
 * and active flags. ToXmlObject and FromXmlObject convert it to and from its XML record.
 * ArsMailMessage helpers turn each address collection into an array and back.
 */
using System;
using System.Net.Mail;

namespace SybeTixServer.Common.Services {
    public class TaskNotificationStatusRecord {
        /// <summary>
        /// The three address collections are readonly and created with the record. Callers add to
        /// them instead of replacing them, and FromXmlObject fills them in place.
        /// </summary>
        private readonly MailAddressCollection _addresses = new MailAddressCollection();
        private readonly MailAddressCollection _ccAddresses = new MailAddressCollection();
        private readonly MailAddressCollection _bccAddresses = new MailAddressCollection();

        private Guid _notificationConfigGuid;
        private string _event;
        private string _lastError;
        private int _scheduleSendCount;
        private bool _delayedSendPending;
        private bool _active;

        public Guid NotificationConfigGuid {
            get { return _notificationConfigGuid; }
            set { _notificationConfigGuid = value; }
        }

        public MailAddressCollection Addresses {
            get { return _addresses; }
        }

        public MailAddressCollection CcAddresses {
            get { return _ccAddresses; }
        }

        public MailAddressCollection BccAddresses {
            get { return _bccAddresses; }
        }

        /// <summary>
        /// mailAddressType is compared with the ArsMailAddressType values cast to int. For example,
        /// (int)ArsMailAddressType.CC adds to CcAddresses. Any other number matches no case and the
        /// address is dropped without error.
        /// </summary>
        public void AddRecipientAddress(int mailAddressType, MailAddress address) {
            switch (mailAddressType) {
                case (int)ArsMailAddressType.To:
                    Addresses.Add(address);
                    break;
                case (int)ArsMailAddressType.CC:
                    CcAddresses.Add(address);
                    break;
                case (int)ArsMailAddressType.BCC:
                    BccAddresses.Add(address);
                    break;
            }
        }

        public string Event {
            get { return _event; }
            set { _event = value; }
        }

        public string LastError {
            get { return _lastError; }
            set { _lastError = value; }
        }

        public int ScheduleSendCount {
            get { return _scheduleSendCount; }
            set { _scheduleSendCount = value; }
        }

        public bool DelayedSendPending {
            get { return _delayedSendPending; }
            set { _delayedSendPending = value; }
        }

        public bool Active {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Scalar fields are copied directly. Each of the three address collections becomes its own
        /// array through ArsMailMessage.
        /// </summary>
        public SybeTixServer.XmlObjects.XmlTaskNotificationStatusRecord ToXmlObject() {
            return new SybeTixServer.XmlObjects.XmlTaskNotificationStatusRecord {
                Active = this._active,
                DelayedSendPending = this._delayedSendPending,
                Event = this._event,
                LastError = this._lastError,
                NotificationConfigGuid = this._notificationConfigGuid,
                ScheduleSendCount = this._scheduleSendCount,
                Addresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray(this.Addresses),
                CcAddresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray(this.CcAddresses),
                BccAddresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray(this.BccAddresses),
            };
        }

        /// <summary>
        /// The object initializer may set private fields because it runs inside the class. The
        /// address arrays are then copied into the collections the new record already owns.
        /// </summary>
        public static TaskNotificationStatusRecord FromXmlObject(SybeTixServer.XmlObjects.XmlTaskNotificationStatusRecord xmlObj) {
            var result = new TaskNotificationStatusRecord {
                _active = xmlObj.Active,
                _delayedSendPending = xmlObj.DelayedSendPending,
                _event = xmlObj.Event,
                _lastError = xmlObj.LastError,
                _notificationConfigGuid = xmlObj.NotificationConfigGuid,
                _scheduleSendCount = xmlObj.ScheduleSendCount,
            };

            ArsMailMessage.XmlMailAddressArrayToMailAddressCollection(xmlObj.Addresses, result._addresses);
            ArsMailMessage.XmlMailAddressArrayToMailAddressCollection(xmlObj.CcAddresses, result._ccAddresses);
            ArsMailMessage.XmlMailAddressArrayToMailAddressCollection(xmlObj.BccAddresses, result._bccAddresses);

            return result;
        }
    }
}
