/*
 * A single run of an attestation. It is serialized with XmlSerializer like its configuration, but
 * it also carries a status, start and end dates, a pending flag and the Guid of the attestation it
 * came from. SetPropertiesFromAttestation is the step that turns a configuration into a run: it
 * copies the configuration's settings, works out the review period and appends the configuration's
 * notifications. IsActive combines status and the pending flag, so a review counts as running only
 * when it is ongoing and no longer pending. The string and XmlWriter forms of ToXml and FromXml
 * mirror each other through one static serializer.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text;

namespace SybeTixServer.Common.Services.Configuration
{
	public class AttestationReview
	{
		/// <summary>
		/// Guid of the Attestation this review was built from; set by SetPropertiesFromAttestation.
		/// </summary>
		private Guid _configurationGuid;
		private string _description;
		private DateTime _startDate;
		private DateTime _endDate;
		private string[] _supervisors;
		private AttestationCondition[] _conditions;
		/// <summary>
		/// Holds one of the AttestationReviewStatus strings, compared for exact equality in
		/// IsActive.
		/// </summary>
		private string _status;
		private Guid? _mailConfiguration;
		private string _webInterfaceUrl;
		private Guid _originatorGuid;
		private string _agreement;
		private bool _isPending;

		#region Properties	
		[XmlAttribute("guid")]
		public Guid Guid
		{
			get
			{
				return _guid;
			}

			set
			{
				_guid = value;
			}
		}

		[XmlAttribute("configurationGuid")]
		public Guid ConfigurationGuid
		{
			get
			{
				return _configurationGuid;
			}

			set
			{
				_configurationGuid = value;
			}
		}

		[XmlAttribute("name")]
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				ExceptionHelpers.ThrowIfNullOrEmpty(value);
				_name = value;
			}
		}

		[XmlAttribute("description")]
		public string Description
		{
			get
			{
				return _description;
			}

			set
			{
				_description = value;
			}
		}

		[XmlAttribute("type")]
		public int Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}

		[XmlAttribute("status")]
		public string Status
		{
			get
			{
				return _status;
			}

			set
			{
				_status = value;
			}
		}

		/// <summary>
		/// Set in SetPropertiesFromAttestation, either to the current UTC time or to the schedule's
		/// previous run time.
		/// </summary>
		[XmlAttribute("startDate")]
		public DateTime StartDate
		{
			get
			{
				return _startDate;
			}

			set
			{
				_startDate = value;
			}
		}

		[XmlAttribute("endDate")]
		public DateTime EndDate
		{
			get
			{
				return _endDate;
			}

			set
			{
				_endDate = value;
			}
		}

		[XmlArray("Supervisors"), XmlArrayItem("Supervisor")]
		public string[] Supervisors
		{
			get
			{
				return _supervisors;
			}

			set
			{
				_supervisors = value;
			}
		}

		[XmlArray("Conditions"), XmlArrayItem("Condition")]
		public AttestationCondition[] Conditions
		{
			get
			{
				return _conditions;
			}

			set
			{
				_conditions = value;
			}
		}

		[XmlIgnore]
		public Guid? MailConfiguration
		{
			get
			{
				return _mailConfiguration;
			}

			set
			{
				_mailConfiguration = value;
			}
		}

		/// <summary>
		/// Same string form as in Attestation: null omits the attribute, and any other text must
		/// parse as a Guid.
		/// </summary>
		[XmlAttribute("mailConfiguration")]
		public string MailConfigurationGuidString
		{
			get
			{
				if (!_mailConfiguration.HasValue)
				{
					return null;
				}

				return _mailConfiguration.Value.ToString();
			}

			set
			{
				if (null == value)
				{
					_mailConfiguration = null;
				}
				else
				{
					_mailConfiguration = new Guid(value);
				}
			}
		}

		[XmlAttribute("webInterfaceUrl")]
		public string WebInterfaceUrl
		{
			get
			{
				return _webInterfaceUrl;
			}

			set
			{
				_webInterfaceUrl = value;
			}
		}

		[XmlElement("Agreement")]
		public string Agreement
		{
			get
			{
				return _agreement;
			}

			set
			{
				_agreement = value;
			}
		} // Agreement

		[XmlAttribute("originatorGuid")]
		public Guid OriginatorGuid
		{
			get
			{
				return _originatorGuid;
			}
			set
			{
				_originatorGuid = value;
			}
		} // OriginatorGuid


		/// <summary>
		/// Get-only; SetPropertiesFromAttestation appends the attestation's notifications to this
		/// instance.
		/// </summary>
		public NotificationConfigurationCollection Notifications
		{
			get
			{
				return _notifications;
			}
		}

		/// <summary>
		/// The settings a review takes over from its attestation (see Attestation).
		/// </summary>
		[XmlAttribute("isAutomaticDeprovisioningEnabled")]
		public bool IsAutomaticDeprovisioningEnabled { get; set; }

		[XmlAttribute("useCase")]
		public AttestationUseCases UseCase { get; set; }

		/// <summary>
		/// These start as fresh instances, so a new review has no null sub-objects before
		/// SetPropertiesFromAttestation replaces them with the attestation's values.
		/// </summary>
		[XmlElement("Version")]
		public AttestationVersion Version { get; set; } = new AttestationVersion();

		[XmlElement("Target")]
		public AttestationTarget Target { get; set; } = new AttestationTarget();

		[XmlElement("Attestors")]
		public AttestationReviewers Attestors { get; set; } = new AttestationReviewers();

		[XmlElement("GroupScope")]
		public AttestationGroupScope GroupScope { get; set; } = new AttestationGroupScope();

		[XmlElement("Remediation")]
		public AttestationRemediation Remediation { get; set; } = new AttestationRemediation();

		[XmlElement("UICustomization")]
		public AttestationUICustomization UICustomization { get; set; } = new AttestationUICustomization();

		[XmlAttribute("isPending")]
		public bool IsPending
		{
			get
			{
				return _isPending;
			}
			set
			{
				_isPending = value;
			}
		} // IsPending

		#endregion Properties

		public bool IsActive()
		{
			// String equality is ordinal and case-sensitive, so a status of "ongoing" does not
			// count as active; an ongoing review that is still pending is not active either.
			return Status == AttestationReviewStatus.Ongoing && (IsPending == false);
		} // IsActive

		/// <summary>
		/// A review is invalid while its Guid is still Guid.Empty, which is its starting value.
		/// </summary>
		public bool IsValid()
		{
			if (_guid == Guid.Empty)
			{
				return false;
			}

			if (_name == string.Empty)
			{
				return false;
			}

			return true;
		} // IsValid

		/// <summary>
		/// Settings are taken over by plain assignment. Conditions and Supervisors end up referring
		/// to the same arrays as the attestation, so later edits to an element are seen through
		/// both objects.
		/// </summary>
		public void SetPropertiesFromAttestation(Attestation attestation, TimeSpan duration)
		{
			if (null == attestation)
			{
				throw new ArgumentNullException("attestation");
			}

			// Name is assigned first and goes through its checking setter, so if that check
			// throws, nothing else on this review has changed yet.
			this.Name = attestation.Name;
			this.ConfigurationGuid = attestation.Guid;
			this.Description = attestation.Description;
			this.Conditions = attestation.Conditions;
			this.MailConfiguration = attestation.MailConfiguration;
			this.Supervisors = attestation.Supervisors;
			this.WebInterfaceUrl = attestation.WebInterfaceUrl;
			this.Agreement = attestation.Agreement;
			this.OriginatorGuid = attestation.OriginatorGuid;
			this.IsAutomaticDeprovisioningEnabled = attestation.IsAutomaticDeprovisioningEnabled;
			this.UseCase = attestation.UseCase;
			this.Version = attestation.Version;
			this.Target = attestation.Target;
			this.Attestors = attestation.Attestors;
			this.GroupScope = attestation.GroupScope;
			this.Remediation = attestation.Remediation;
			this.UICustomization = attestation.UICustomization;

			// A positive duration overrides the schedule and the period starts now, in UTC.
			// Example: a duration of seven days ends exactly 7 × 24 hours after StartDate.
			if (duration > TimeSpan.Zero)
			{
				StartDate = DateTime.UtcNow;
				EndDate = StartDate + duration;
			}
			else
			{
				// A zero or negative duration falls back to the schedule: the period starts at its
				// previous run time and lasts for the schedule's Duration.
				if (attestation.Schedule.GetPreviousRunTime(null) != null) {
					StartDate = attestation.Schedule.GetPreviousRunTime(null).Value;
					EndDate = StartDate + attestation.Schedule.Duration;
				} else {
					// If there is no previous run, the review still gets a period: the case is
					// traced as an error and the period defaults to one day from now.
					Trace.TraceError("SetPropertiesFromAttestation: PreviousRunTime is null");
					StartDate = DateTime.UtcNow;
					EndDate = StartDate + new TimeSpan(1, 0, 0, 0);
				}
			}

			// Notifications are appended rather than replaced, so calling this twice on the same
			// review lists each configuration twice.
			foreach (NotificationConfiguration config in attestation.Notifications)
			{
				Notifications.Add(config);
			}
		}

		public string ToXml()
		{
			System.Text.StringBuilder xmlBuffer = new System.Text.StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuffer, settings))
			{
				ToXml(xmlWriter);
			}
			return xmlBuffer.ToString();
		}

		public void ToXml(XmlWriter destination)
		{
			_serializer.Serialize(destination, this);
		}

		public static AttestationReview FromXml(XmlReader source)
		{
			return (AttestationReview)_serializer.Deserialize(source);
		} // FromXml

		public static AttestationReview FromXml(string xml)
		{
			using (StringReader stringReader = new StringReader(xml))
			{
				using (XmlReader xmlReader = XmlReader.Create(stringReader))
				{
					return FromXml(xmlReader);
				}
			}
		}

		private Guid _guid = Guid.Empty;
		private string _name = ErrorStrings.NewAttestationName;
		private int _type = 1;
		private readonly NotificationConfigurationCollection _notifications = new NotificationConfigurationCollection();

		/// <summary>
		/// One serializer instance is shared by every ToXml and FromXml call on this type.
		/// </summary>
		static XmlSerializer _serializer = new XmlSerializer(typeof(AttestationReview));
	}
}
