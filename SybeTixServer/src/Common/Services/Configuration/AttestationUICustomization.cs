/*
 * Optional texts and attribute lists that shape how an attestation is shown. There is a title, an
 * instruction, the target object's attributes to show, and per-reviewed-attribute display lists
 * ordered by Order. These are plain XML-serialized holders with no logic of their own.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationUICustomization {
		public AttestationUICustomization () {
		}

		[XmlElement ("AttestationTitle")]
		public string AttestationTitle {
			get;
			set;
		}

		[XmlElement ("AttestationInstruction")]
		public string AttestationInstruction {
			get;
			set;
		}

		[XmlElement ("TargetObject")]
		public AttestationTargetToShow TargetObject {
			get;
			set;
		}

		[XmlArray ("AttributesToReview")]
		[XmlArrayItem ("Attribute")]
		public AttestationAttributeToReview[] AttributesToReview {
			get;
			set;
		}
	}

	[Obsolete]
	public class AttestationTargetToShow {
		public AttestationTargetToShow () {
			// The array starts empty rather than null, so callers can enumerate ShowAttributes
			// without a null check.
			ShowAttributes = EmptyArray<AttestationAttributeToShow>.Instance;
		}

		[XmlArray ("ShowAttributes")]
		[XmlArrayItem ("Attribute")]
		public AttestationAttributeToShow[] ShowAttributes {
			get;
			set;
		}
	}

	[Obsolete]
	public class AttestationAttributeToReview {
		[XmlAttribute ("name")]
		public string Name {
			get;
			set;
		}

		[XmlArray ("ShowAttributes")]
		[XmlArrayItem ("Attribute")]
		public AttestationAttributeToShow[] ShowAttributes {
			get;
			set;
		}
	}

	[Obsolete]
	public class AttestationAttributeToShow {
		[XmlAttribute ("name")]
		public string Name { get; set; }

		[XmlAttribute ("order")]
		public int Order { get; set; }
	}
}
