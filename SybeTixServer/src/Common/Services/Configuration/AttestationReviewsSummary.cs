/*
 * Serializes a list of attestation reviews, each paired with its member list, as a Reviews wrapper
 * of Review elements. It uses one static XmlSerializer. The string overload of FromXml reads
 * through an XmlTextReader without a resolver.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;

namespace SybeTixServer.Common.Services.Configuration {
	[Obsolete]
	public class AttestationReviewsSummary {
		private static XmlSerializer _serializer =
			new XmlSerializer (typeof (AttestationReviewsSummary));

		/// <summary>
		/// The array stays null until it is set or read from XML.
		/// </summary>
		private AttestationReviewSummary[] _reviews;

		[XmlArrayItem ("Review")]
		[XmlArray ("Reviews")]
		public AttestationReviewSummary[] Reviews {
			get { return _reviews; }
			set {
				// The setter routes through ExceptionHelpers.ThrowIfNull before the array is
				// stored.
				ExceptionHelpers.ThrowIfNull (value);
				_reviews = value;
			}
		}

		public string ToXml ()
		{
			StringBuilder stringWriterBuilder = new StringBuilder ();
			XmlWriterSettings settings = new XmlWriterSettings ();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create (stringWriterBuilder, settings)) {
				ToXml (writer);
			}
			return stringWriterBuilder.ToString ();
		}

		public void ToXml (XmlWriter destination)
		{
			_serializer.Serialize (destination, this);
		}

		public static AttestationReviewsSummary FromXml (XmlReader source)
		{
			return (AttestationReviewsSummary)_serializer.Deserialize (source);
		}

		public static AttestationReviewsSummary FromXml (String xml)
		{
			using (StringReader xmlSource = new StringReader (xml)) {
				using (XmlTextReader xmlReader = new XmlTextReader (xmlSource)) {
					xmlReader.XmlResolver = null;
					return FromXml (xmlReader);
				}
			}
		}
	}

	/// <summary>
	/// One entry in the summary. It pairs the review's settings, written as a Settings element,
	/// with the objects listed under Members.
	/// </summary>
	[Obsolete]
	public class AttestationReviewSummary {
		private AttestationReview _review;
		private ObjectInformation[] _members;

		/// <summary>
		/// The XML element name is Settings even though the property is called AttestationReview.
		/// </summary>
		[XmlElement ("Settings")]
		public AttestationReview AttestationReview {
			get { return _review; }
			set { _review = value; }
		}

		[XmlArrayItem ("Member")]
		[XmlArray ("Members")]
		public ObjectInformation[] Members {
			get { return _members; }
			set { _members = value; }
		}
	}
}
