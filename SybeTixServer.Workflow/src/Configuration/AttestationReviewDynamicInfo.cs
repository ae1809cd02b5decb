/*
 * Runtime figures about a review's groups, serialized under a fixed XML root name and namespace.
 * These cover counts of reviewed, unreviewed and ownerless groups, start and stop times kept as
 * plain strings, a name and a supervisor list. AttestationReviewDynamicInfo wraps one
 * AttestationReviewGroupInfo and offers the same string and XmlWriter pairs of ToXml and FromXml
 * as the other configuration types, through one static serializer.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SybeTixServer.Workflow.Configuration
{
	/// <summary>
	/// Because of this root declaration, FromXml throws InvalidOperationException unless the
	/// input's root is AttestationReviewDynamicInfo in this exact namespace.
	/// </summary>
	[XmlRoot("AttestationReviewDynamicInfo", Namespace="urn:schemas-quest-com:ActiveRolesServer")]
	public class AttestationReviewDynamicInfo
	{
		/// <summary>
		/// Null until assigned; while it is null, the GroupInfo element is left out of the output.
		/// </summary>
		private AttestationReviewGroupInfo _groups;

		[XmlElement("GroupInfo")]
		public AttestationReviewGroupInfo GroupInfo
		{
			get
			{
				return _groups;
			}
			set
			{
				_groups = value;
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

		public static AttestationReviewDynamicInfo FromXml(XmlReader source)
		{
			return (AttestationReviewDynamicInfo) _serializer.Deserialize(source);
		} // FromXml

		public static AttestationReviewDynamicInfo FromXml(string xml)
		{
			using (StringReader stringReader = new StringReader(xml))
			{
				using (XmlReader xmlReader = XmlReader.Create(stringReader))
				{
					return FromXml(xmlReader);
				}
			}
		}

		static XmlSerializer _serializer = new XmlSerializer(typeof(AttestationReviewDynamicInfo));
	}

	public class AttestationReviewGroupInfo
	{
		#region Properties

		/// <summary>
		/// The counts default to zero, and zero values are still written as attributes.
		/// </summary>
		[XmlAttribute("reviewedGroupCount")]
		public int ReviewedGroupCount
		{
			get
			{
				return _reviewedGroupCount;
			}
			set
			{
				_reviewedGroupCount = value;
			}
		}

		[XmlAttribute("notReviewedGroupCount")]
		public int NotReviewedGroupCount
		{
			get
			{
				return _notReviewedGroupCount;
			}
			set
			{
				_notReviewedGroupCount = value;
			}
		}

		[XmlAttribute("noOwnerGroupCount")]
		public int NoOwnerGroupCount
		{
			get
			{
				return _noOwnerGroupCount;
			}
			set
			{
				_noOwnerGroupCount = value;
			}
		}

		/// <summary>
		/// Start and stop times are kept as unparsed strings, and no format is checked on read or
		/// write.
		/// </summary>
		[XmlAttribute("startTime")]
		public string StartTime
		{
			get
			{
				return _startTime;
			}
			set
			{
				_startTime = value;
			}
		}

		[XmlAttribute("stopTime")]
		public string StopTime
		{
			get
			{
				return _stopTime;
			}
			set
			{
				_stopTime = value;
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
				_name = value;
			}
		}

		#endregion Properties

		/// <summary>
		/// A public field rather than a property; XmlSerializer still writes it as a Supervisors
		/// element that wraps Supervisor items.
		/// </summary>
		[XmlArray("Supervisors"), XmlArrayItem("Supervisor")]
		public ObjectInformation[] Supervisors;

		//data member
		int _reviewedGroupCount;
		int _notReviewedGroupCount;
		int _noOwnerGroupCount;
		string _startTime;
		string _stopTime;
		string _name;
	}
}
