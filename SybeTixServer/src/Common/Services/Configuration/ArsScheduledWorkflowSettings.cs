/*
 * Holds one scheduled workflow's settings (target server, schedule, concurrency rule and stop
 * limit) and converts them to and from XML with a single static serializer. ToXml writes indented
 * XML without a declaration, and FromXml reads from a string or an XmlReader.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	public class ArsScheduledWorkflowSettings {
		public static Guid AllServers = new Guid("ffffffff-ffff-ffff-ffff-ffffffffffff");

		private static XmlSerializer serializer = new XmlSerializer(typeof(ArsScheduledWorkflowSettings));

		/// <summary>
		/// Each instance starts with a new Guid. Deserialization replaces it only when the guid
		/// attribute is present; otherwise the loaded settings keep a freshly generated one.
		/// </summary>
		private Guid _guid = Guid.NewGuid();
		private bool _isDisabled;
		private ConcurrencyModes _ruleIfWorkflowAlreadyRunning;
		private Guid _serverToExecute;
		private ArsSchedule _schedule = new ArsSchedule();
		private ArsStopExecution _stopExecution = new ArsStopExecution();

		[XmlIgnore]
		public Guid Guid {
			get { return _guid; }
			set { _guid = value; }
		}

		[XmlAttribute("guid")]
		public string GuidString {
			get { return _guid.ToString(); }
			// Throws if the attribute text is not a valid Guid, which makes FromXml fail.
			set { _guid = new Guid(value); }
		}

		/// <summary>
		/// Marked XmlIgnore, so a disabled flag is not written by ToXml and comes back false after
		/// FromXml.
		/// </summary>
		[XmlIgnore]
		public bool IsDisabled {
			get { return _isDisabled; }
			set { _isDisabled = value; }
		}

		[XmlElement("ServerToExecute")]
		public Guid ServerToExecute {
			get { return _serverToExecute; }
			set { _serverToExecute = value; }
		}

		[XmlElement("Schedule")]
		public ArsSchedule Schedule {
			get { return _schedule; }
			set { _schedule = value; }
		}

		[XmlElement("onDemandExecutionDisallowed")]
		public bool OnDemandExecutionDisallowed { get; set; }

		[XmlElement("ConcurrencyMode")]
		public ConcurrencyModes ConcurrencyMode {
			get { return _ruleIfWorkflowAlreadyRunning; }
			set { _ruleIfWorkflowAlreadyRunning = value; }
		}

		[XmlElement("StopExecution")]
		public ArsStopExecution StopExecution {
			get { return _stopExecution; }
			set { _stopExecution = value; }
		}

		public string ToXml() {
			StringBuilder builder = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(builder, settings)) {
				ToXml(writer);
			}
			return builder.ToString();
		}

		public void ToXml(XmlWriter destination) {
			serializer.Serialize(destination, this);
		}

		public static ArsScheduledWorkflowSettings FromXml(XmlReader source) {
			return (ArsScheduledWorkflowSettings)serializer.Deserialize(source);
		}

		public static ArsScheduledWorkflowSettings FromXml(string xml) {
			using (StringReader stringReader = new StringReader(xml)) {
				using (XmlTextReader xmlReader = new XmlTextReader(stringReader)) {
					// With no resolver the reader does not fetch external resources named in the
					// input.
					xmlReader.XmlResolver = null;
					return FromXml(xmlReader);
				}
			}
		}

		public class ArsStopExecution {
			[XmlAttribute("stop")]
			public bool Stop { get; set; }

			[XmlAttribute("durationHours")]
			public int DurationHours { get; set; }

			[XmlAttribute("durationMinutes")]
			public int DurationMinutes { get; set; }

			/// <summary>
			/// Defaults to stopping a run after 0 hours 5 minutes.
			/// </summary>
			public ArsStopExecution() {
				Stop = true;
				DurationHours = 0;
				DurationMinutes = 5;
			}

			/// <summary>
			/// Copies the three values; a null argument throws NullReferenceException.
			/// </summary>
			public ArsStopExecution(ArsStopExecution value) {
				Stop = value.Stop;
				DurationHours = value.DurationHours;
				DurationMinutes = value.DurationMinutes;
			}
		}

		/// <summary>
		/// Persisted under its member names; the numeric values are fixed as 0 and 1.
		/// </summary>
		public enum ConcurrencyModes {
			RunANewInstanceInParallel = 0,
			DoNotStartANewInstance = 1
		}
	}
}
