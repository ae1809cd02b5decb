/*
 * Describes an attestation configuration (who certifies, which objects and conditions are in
 * scope, scheduling, notifications, remediation and display settings) and converts it to and from
 * XML through one static XmlSerializer. Simple values map to attributes and nested settings to
 * child elements. Version, Target, Attestors, GroupScope, Remediation and UICustomization start as
 * new instances, while Supervisors, Conditions and Schedule start null. AttestationCondition
 * supplies value equality, including an order-insensitive comparison of condition arrays.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class Attestation {
		private static XmlSerializer _serializer = new XmlSerializer(typeof(Attestation));

		/// <summary>
		/// Guid and name start empty, so a new instance fails IsValid until both are assigned.
		/// </summary>
		private Guid _guid = Guid.Empty;
		private string _name = "";
		private string _description = string.Empty;
		/// <summary>
		/// Type starts at 1 rather than 0, so an attestation that never sets it serializes type as
		/// 1.
		/// </summary>
		private int _type = 1;
		private AttestationUseCases _useCase;
		private bool _certifyByPrimaryOwner = true;
		private bool _certifyBySecondaryOwners;
		private bool _isAutomaticDeprovisioningEnabled;
		private string[] _supervisors;
		private AttestationCondition[] _conditions;
		private AttestationSchedule _schedule;
		/// <summary>
		/// Null means no mail configuration; MailConfigurationGuidString maps it to an optional
		/// attribute.
		/// </summary>
		private Guid? _mailConfiguration;
		private string _webInterfaceUrl;
		private readonly NotificationConfigurationCollection _notifications = new NotificationConfigurationCollection();
		private string _agreement = "";
		private Guid _originatorGuid;
		private bool _disableDynamicScopeRecalculation;
		private AttestationReviewErrorState _errorState;
		private AttestationVersion _version = new AttestationVersion();
		private AttestationTarget _target = new AttestationTarget();
		private AttestationReviewers _attestors = new AttestationReviewers();
		private AttestationGroupScope _groupScope = new AttestationGroupScope();
		private AttestationRemediation _remediation = new AttestationRemediation();
		private AttestationUICustomization _UICustomization = new AttestationUICustomization();

		[XmlAttribute("guid")]
		public Guid Guid {
			get { return _guid; }
			set { _guid = value; }
		}

		[XmlAttribute("name")]
		public string Name {
			get { return _name; }
			set {
				ExceptionHelpers.ThrowIfNullOrEmpty(value);
				_name = value;
			}
		}

		[XmlAttribute("description")]
		public string Description {
			get { return _description; }
			set { _description = value; }
		}

		[XmlAttribute("type")]
		public int Type {
			get { return _type; }
			set { _type = value; }
		}

		[XmlAttribute("useCase")]
		public AttestationUseCases UseCase {
			get { return _useCase; }
			set { _useCase = value; }
		}

		[XmlAttribute("certifyByPrimaryOwner")]
		public bool CertifyByPrimaryOwner {
			get { return _certifyByPrimaryOwner; }
			set { _certifyByPrimaryOwner = value; }
		}

		[XmlAttribute("certifyBySecondaryOwners")]
		public bool CertifyBySecondaryOwners {
			get { return _certifyBySecondaryOwners; }
			set { _certifyBySecondaryOwners = value; }
		}

		[XmlAttribute("isAutomaticDeprovisioningEnabled")]
		public bool IsAutomaticDeprovisioningEnabled {
			get { return _isAutomaticDeprovisioningEnabled; }
			set { _isAutomaticDeprovisioningEnabled = value; }
		}

		/// <summary>
		/// Serialized as a Supervisors element with one Supervisor element per entry; a null array
		/// writes no element.
		/// </summary>
		[XmlArrayItem("Supervisor")]
		[XmlArray("Supervisors")]
		public string[] Supervisors {
			get { return _supervisors; }
			set { _supervisors = value; }
		}

		[XmlArray("Conditions")]
		[XmlArrayItem("Condition")]
		public AttestationCondition[] Conditions {
			get { return _conditions; }
			set { _conditions = value; }
		}

		[XmlElement("Schedule")]
		public AttestationSchedule Schedule {
			get { return _schedule; }
			set { _schedule = value; }
		}

		[XmlIgnore]
		public Guid? MailConfiguration {
			get { return _mailConfiguration; }
			set { _mailConfiguration = value; }
		}

		[XmlAttribute("mailConfiguration")]
		public string MailConfigurationGuidString {
			// A null return makes the serializer leave the mailConfiguration attribute out. When
			// the attribute is absent on reading, the setter is not called, so the field stays
			// null.
			get {
				if (!_mailConfiguration.HasValue) {
					return null;
				}
				return _mailConfiguration.Value.ToString();
			}
			set {
				if (value == null) {
					_mailConfiguration = null;
					return;
				}
				// Throws on text that is not a Guid, so a malformed attribute makes FromXml fail.
				_mailConfiguration = new Guid(value);
			}
		}

		[XmlAttribute("webInterfaceUrl")]
		public string WebInterfaceUrl {
			get { return _webInterfaceUrl; }
			set { _webInterfaceUrl = value; }
		}

		/// <summary>
		/// Has no setter, so the collection created with the object is the only instance and its
		/// contents are edited in place.
		/// </summary>
		public NotificationConfigurationCollection Notifications {
			get { return _notifications; }
		}

		[XmlElement("Agreement")]
		public string Agreement {
			get { return _agreement; }
			set { _agreement = value; }
		}

		[XmlAttribute("originatorGuid")]
		public Guid OriginatorGuid {
			get { return _originatorGuid; }
			set { _originatorGuid = value; }
		}

		[XmlAttribute("disableDynamicScopeRecalculation")]
		public bool DisableDynamicScopeRecalculation {
			get { return _disableDynamicScopeRecalculation; }
			set { _disableDynamicScopeRecalculation = value; }
		}

		[XmlElement("ErrorState")]
		public AttestationReviewErrorState ErrorState {
			get { return _errorState; }
			set { _errorState = value; }
		}

		[XmlElement("Version")]
		public AttestationVersion Version {
			get { return _version; }
			set { _version = value; }
		}

		[XmlElement("Target")]
		public AttestationTarget Target {
			get { return _target; }
			set { _target = value; }
		}

		[XmlElement("Attestors")]
		public AttestationReviewers Attestors {
			get { return _attestors; }
			set { _attestors = value; }
		}

		[XmlElement("GroupScope")]
		public AttestationGroupScope GroupScope {
			get { return _groupScope; }
			set { _groupScope = value; }
		}

		[XmlElement("Remediation")]
		public AttestationRemediation Remediation {
			get { return _remediation; }
			set { _remediation = value; }
		}

		[XmlElement("UICustomization")]
		public AttestationUICustomization UICustomization {
			get { return _UICustomization; }
			set { _UICustomization = value; }
		}

		public static void InitializeSpecifiedProperties(ref Attestation attestation) {
		}

		/// <summary>
		/// Only the Guid and the name are checked; for example an attestation with a Guid and a
		/// name but no Conditions is still valid.
		/// </summary>
		public bool IsValid() {
			if (_guid == Guid.Empty) {
				return false;
			}
			if (_name == string.Empty) {
				return false;
			}
			return true;
		}

		public string ToXml() {
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			// Disposing the writer flushes it before builder is read.
			using (XmlWriter writer = XmlWriter.Create(builder, settings)) {
				ToXml(writer);
			}
			return builder.ToString();
		}

		public void ToXml(XmlWriter destination) {
			_serializer.Serialize(destination, this);
		}

		public static Attestation FromXml(XmlReader source) {
			return (Attestation)_serializer.Deserialize(source);
		}

		public static Attestation FromXml(string xml) {
			using (StringReader stringReader = new StringReader(xml)) {
				using (XmlTextReader xmlReader = new XmlTextReader(stringReader)) {
					// Clearing the resolver stops the reader from fetching external resources
					// referenced in the XML.
					xmlReader.XmlResolver = null;
					return FromXml(xmlReader);
				}
			}
		}
	}

	[Obsolete]
	public class AttestationReviewErrorState {
	}

	[Obsolete]
	public class AttestationCondition {
		private int _type;
		private Guid _guid;
		private string _filter;

		[XmlAttribute("type")]
		public int Type {
			get { return _type; }
			set { _type = value; }
		}

		[XmlAttribute("scope")]
		public Guid Scope {
			get { return _guid; }
			set { _guid = value; }
		}

		[XmlAttribute("filter")]
		public string Filter {
			get { return _filter; }
			set { _filter = value; }
		}

		/// <summary>
		/// Delegates to the typed overload; an object that is not an AttestationCondition becomes
		/// null and compares false.
		/// </summary>
		public override bool Equals(object obj) {
			return Equals(obj as AttestationCondition);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public bool Equals(AttestationCondition other) {
			if (other == null) {
				return false;
			}
			// Two conditions are equal when type, scope and filter all match. Filter uses ordinal
			// string comparison, so two null filters match.
			return Type == other.Type && Scope == other.Scope && Filter == other.Filter;
		}

		/// <summary>
		/// Compares two arrays ignoring order: two nulls are equal, one null is not, and different
		/// lengths are not. Otherwise every condition in array1 must have an equal one in array2;
		/// for example [A, B] and [B, A] give true.
		/// </summary>
		public static bool Equals(AttestationCondition[] array1, AttestationCondition[] array2) {
			if (array1 == null || array2 == null) {
				return array1 == array2;
			}
			if (array1.Length != array2.Length) {
				return false;
			}
			foreach (AttestationCondition condition in array1) {
				bool found = false;
				foreach (AttestationCondition candidate in array2) {
					if (condition.Equals(candidate)) {
						found = true;
						break;
					}
				}
				if (!found) {
					return false;
				}
			}
			return true;
		}
	}

	[Obsolete]
	public class AttestationGroupScope {
		public AttestationGroupScope() {
			// Starts from EmptyArray<AttestationCondition>.Instance rather than null, unlike
			// Attestation.Conditions.
			Conditions = EmptyArray<AttestationCondition>.Instance;
		}

		[XmlArray("Conditions")]
		[XmlArrayItem("Condition")]
		public AttestationCondition[] Conditions { get; set; }
	}

	[Obsolete]
	public class AttestationRemediation {
		public AttestationRemediation() {
			// Attributes likewise starts from EmptyArray rather than null; Action stays null.
			Attributes = EmptyArray<AttestationAttribute>.Instance;
		}

		[XmlAttribute("action")]
		public string Action { get; set; }

		[XmlArrayItem("Attribute")]
		[XmlArray("Attributes")]
		public AttestationAttribute[] Attributes { get; set; }
	}

	[Obsolete]
	public class AttestationAttribute {
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("action")]
		public string Action { get; set; }

		[XmlAttribute("order")]
		public string Order { get; set; }

		/// <summary>
		/// Written as a Values element holding one Value element per string.
		/// </summary>
		[XmlArray("Values")]
		[XmlArrayItem("Value")]
		public string[] Values { get; set; }
	}
}
