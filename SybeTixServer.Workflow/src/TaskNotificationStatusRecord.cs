/*
 * Records a task's notification status, tied to a notification configuration by GUID: recipients,
 * event, last error, scheduled send count, and pending and active flags. ToXmlObject and
 * FromXmlObject copy every field to and from the XML record, converting the mail addresses through
 * the ArsMailMessage helpers. The address collection is created once with the record and only its
 * contents change.
 */
using System;
using System.Net.Mail;

namespace SybeTixServer.Workflow
{
	public class TaskNotificationStatusRecord
	{
		public TaskNotificationStatusRecord()
		{
		}


		public Guid NotificationConfigGuid
		{
			get => _notificationConfigGuid;

			set => _notificationConfigGuid = value;
		}

		/// <summary>
		/// Get-only: callers edit this collection in place, which is also how FromXmlObject fills
		/// it.
		/// </summary>
		public MailAddressCollection Addresses
		{
			get => _addresses;
		}

		public string Event
		{
			get => _event;

			set => _event = value;
		}

		public string LastError
		{
			get => _lastError;

			set => _lastError = value;
		}

		public int ScheduleSendCount
		{
			get => _scheduleSendCount;

			set => _scheduleSendCount = value;
		}

		public bool DelayedSendPending
		{
			get => _delayedSendPending;

			set => _delayedSendPending = value;
		}

		public bool Active
		{
			get => _active;

			set => _active = value;
		}


		public SybeTixServer.XmlObjects.XmlTaskNotificationStatusRecord ToXmlObject()
		{
			return new SybeTixServer.XmlObjects.XmlTaskNotificationStatusRecord()
			{
				Active = _active,
				DelayedSendPending = _delayedSendPending,
				Event = _event,
				LastError = _lastError,
				NotificationConfigGuid = _notificationConfigGuid,
				ScheduleSendCount = _scheduleSendCount,
				Addresses = ArsMailMessage.MailAddressCollectionToXmlMailAddressArray (Addresses),
			};
		}


		public static TaskNotificationStatusRecord FromXmlObject (SybeTixServer.XmlObjects.XmlTaskNotificationStatusRecord xmlObj)
		{
			var result = new TaskNotificationStatusRecord ();

			result._active = xmlObj.Active;
			result._delayedSendPending = xmlObj.DelayedSendPending;
			result._event = xmlObj.Event;
			result._lastError = xmlObj.LastError;
			result._notificationConfigGuid = xmlObj.NotificationConfigGuid;
			result._scheduleSendCount = xmlObj.ScheduleSendCount;
			// Fills the record's own collection instead of replacing it, since _addresses is
			// readonly.
			ArsMailMessage.XmlMailAddressArrayToMailAddressCollection (xmlObj.Addresses, result._addresses);

			return result;
		}


		private Guid _notificationConfigGuid;

		private readonly MailAddressCollection _addresses = new MailAddressCollection ();

		private string _event;

		private string _lastError;

		private int _scheduleSendCount;

		private bool _delayedSendPending;

		private bool _active;
	}
}
