/*
 * An attestation configuration that XmlSerializer reads and writes. Scalar settings become
 * attributes of the root element, supervisors and conditions become wrapped arrays, and the
 * schedule, agreement and error state become child elements. ToXml() builds an indented fragment
 * without a declaration by writing through ToXml(XmlWriter), and FromXml(string) wraps the text in
 * a reader for FromXml(XmlReader); all four share one static serializer. A new instance starts
 * with an empty Guid, a name and an agreement taken from ErrorStrings, type 1 and an empty
 * notification collection.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace SybeTixServer.Workflow.Configuration
{
	public class Attestation
	{
		private AttestationSchedule _schedule;
		private string[] _supervisors;
		private AttestationCondition[] _conditions;
		private bool _disableDynamicScopeRecalculation;
		private Guid? _mailConfiguration;
		private string _webInterfaceUrl;
		private Guid _originatorGuid;
		private AttestationReviewErrorState _errorState;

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

		[XmlAttribute("name")]
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				// The value is checked by ThrowIfNullOrEmpty before it is stored, so the field
				// keeps its old value if that check throws.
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

		[XmlElement("Schedule")]
		public AttestationSchedule Schedule
		{
			get
			{
				return _schedule;
			}

			set
			{
				_schedule = value;
			}
		}

		/// <summary>
		/// Not serialized directly: the nullable Guid reaches XML through
		/// MailConfigurationGuidString, because XmlSerializer cannot write a nullable value type as
		/// an attribute.
		/// </summary>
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

		[XmlAttribute("mailConfiguration")]
		public string MailConfigurationGuidString
		{
			get
			{
				// Returning null makes XmlSerializer leave the mailConfiguration attribute out
				// entirely.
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
					// Any non-null text must parse as a Guid; new Guid throws FormatException
					// otherwise, for example on an empty attribute value.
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

		/// <summary>
		/// There is no setter. The collection created along with the field is the only instance,
		/// and callers add to it rather than replace it.
		/// </summary>
		public NotificationConfigurationCollection Notifications
		{
			get
			{
				return _notifications;
			}
		} // Notifications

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

		[XmlAttribute("disableDynamicScopeRecalculation")]
		public bool DisableDynamicScopeRecalculation
		{
			get
			{
				return _disableDynamicScopeRecalculation;
			}

			set
			{
				_disableDynamicScopeRecalculation = value;
			}
		} // DisableDynamicScopeRecalculation

		[XmlElement("ErrorState")]
		public AttestationReviewErrorState ErrorState
		{
			get
			{
				return _errorState;
			}
			set
			{
				_errorState = value;
			}
		}
		#endregion Properties

		/// <summary>
		/// Only the Guid and the name are checked. The default Guid.Empty makes a freshly
		/// constructed instance invalid until an identifier is assigned.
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
		/// The writer is disposed before the buffer is read, so all pending output has been flushed
		/// into the StringBuilder.
		/// </summary>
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

		public static Attestation FromXml(XmlReader source)
		{
			return (Attestation)_serializer.Deserialize(source);
		} // FromXml

		public static Attestation FromXml(string xml)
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
		private string _description = string.Empty;
		private int _type = 1;
		private readonly NotificationConfigurationCollection _notifications = new NotificationConfigurationCollection();
		private string _agreement = ErrorStrings.DefaultAgreement;

		/// <summary>
		/// One serializer instance is shared by every ToXml and FromXml call on this type.
		/// </summary>
		static XmlSerializer _serializer = new XmlSerializer(typeof(Attestation));
	}
}
