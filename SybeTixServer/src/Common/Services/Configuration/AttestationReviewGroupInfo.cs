/*
 * Holds per-review counters and descriptive values that are serialized as XML attributes, plus a
 * wrapped list of supervisors. The class is nested as the GroupInfo element of
 * AttestationReviewDynamicInfo. It has no logic; every member is plain storage that XmlSerializer
 * fills or reads.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationReviewGroupInfo {
		/// <summary>
		/// Serialized as a Supervisors wrapper holding one Supervisor element per entry. The array
		/// stays null when the element is absent.
		/// </summary>
		[XmlArray("Supervisors")]
		[XmlArrayItem("Supervisor")]
		public ObjectInformation[] Supervisors;

		private int _reviewedGroupCount;
		private int _notReviewedGroupCount;
		private int _noOwnerGroupCount;
		/// <summary>
		/// StartTime and StopTime are kept as raw strings, so they are neither parsed nor validated
		/// as dates.
		/// </summary>
		private string _startTime;
		private string _stopTime;
		private string _name;

		[XmlAttribute("reviewedGroupCount")]
		public int ReviewedGroupCount {
			get { return _reviewedGroupCount; }
			set { _reviewedGroupCount = value; }
		}

		[XmlAttribute("notReviewedGroupCount")]
		public int NotReviewedGroupCount {
			get { return _notReviewedGroupCount; }
			set { _notReviewedGroupCount = value; }
		}

		[XmlAttribute("noOwnerGroupCount")]
		public int NoOwnerGroupCount {
			get { return _noOwnerGroupCount; }
			set { _noOwnerGroupCount = value; }
		}

		[XmlAttribute("startTime")]
		public string StartTime {
			get { return _startTime; }
			set { _startTime = value; }
		}

		[XmlAttribute("stopTime")]
		public string StopTime {
			get { return _stopTime; }
			set { _stopTime = value; }
		}

		[XmlAttribute("name")]
		public string Name {
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Attribute names here are case-sensitive and mixed in style, for example "CategoryEnum"
		/// next to "useCaseEnum". Renaming one breaks reading of existing XML.
		/// </summary>
		[XmlAttribute("CategoryEnum")]
		public int CategoryEnum {
			get;
			set;
		}

		[XmlAttribute("ObjectClass")]
		public string ObjectClass {
			get;
			set;
		}

		[XmlAttribute("useCaseEnum")]
		public int UseCaseEnum {
			get;
			set;
		}

		[XmlAttribute("AttestorsTypesEnum")]
		public int AttestorsTypesEnum {
			get;
			set;
		}
	}
}
