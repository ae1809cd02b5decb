/*
 * Describes what an attestation reviews: the category, the object class, whether to review
 * existence and/or properties, and which attributes. The constructor sets defaults for reviewing
 * the member attribute of groups. XmlSerializer keeps those defaults for any attribute or element
 * that is missing from the XML.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationTarget {
		public AttestationTarget () {
			// The defaults are the Groups category, the "group" class, properties reviewed,
			// existence not reviewed, and a single "member" attribute.
			Category = AttestationTargetCategory.Groups;
			ObjectClass = "group";
			ReviewExistence = false;
			ReviewProperties = true;
			AttributesToReview = new AttributeToReview[] { 
				new AttributeToReview ("member")
			};
		}

		[XmlAttribute ("category")]
		public AttestationTargetCategory Category {
			get;
			set;
		}

		[XmlAttribute ("objectClass")]
		public string ObjectClass {
			get;
			set;
		}

		[XmlAttribute ("reviewExistence")]
		public bool ReviewExistence {
			get;
			set;
		}

		[XmlAttribute ("reviewProperties")]
		public bool ReviewProperties {
			get;
			set;
		}

		[XmlArray ("AttributesToReview")]
		[XmlArrayItem ("Attribute")]
		public AttributeToReview[] AttributesToReview {
			get;
			set;
		}
	}
}
