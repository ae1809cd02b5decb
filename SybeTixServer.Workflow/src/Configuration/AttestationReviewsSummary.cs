/*
 * A list of reviews in which each entry pairs the review's settings with its member objects.
 * XmlSerializer writes it as Reviews/Review elements, with each review's settings under a Settings
 * element. The ToXml and FromXml pairs follow the same pattern as the other configuration types,
 * sharing one static serializer.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SybeTixServer.Workflow.Configuration
{
	public class AttestationReviewsSummary
	{
		private AttestationReviewSummary[] _reviews;

		[XmlArray("Reviews"), XmlArrayItem("Review")]
		public AttestationReviewSummary[] Reviews
		{
			get
			{
				return _reviews;
			}
			set
			{
				// The value passes through ExceptionHelpers.ThrowIfNull before it is stored; an
				// empty array reaches the field unchanged.
				ExceptionHelpers.ThrowIfNull(value);
				_reviews = value;
			}
		}

		/// <summary>
		/// The writer is disposed before the buffer is read, so the indented output without a
		/// declaration has been fully flushed.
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

		public static AttestationReviewsSummary FromXml(XmlReader source)
		{
			return (AttestationReviewsSummary)_serializer.Deserialize(source);
		} // FromXml

		public static AttestationReviewsSummary FromXml(string xml)
		{
			using (StringReader stringReader = new StringReader(xml))
			{
				using (XmlReader xmlReader = XmlReader.Create(stringReader))
				{
					return FromXml(xmlReader);
				}
			}
		}

		static XmlSerializer _serializer = new XmlSerializer(typeof(AttestationReviewsSummary));
	}

	public class AttestationReviewSummary
	{
		private AttestationReview _review;
		private ObjectInformation[] _members;

		/// <summary>
		/// The nested review keeps its own attribute and element mapping but appears under the
		/// element name Settings instead of its class name.
		/// </summary>
		[XmlElement("Settings")]
		public AttestationReview AttestationReview 
		{
			get
			{
				return _review;
			}
			set
			{
				_review = value;	
			}
		}

		/// <summary>
		/// A null array leaves the Members element out, while an empty array writes an empty
		/// Members element.
		/// </summary>
		[XmlArray("Members"), XmlArrayItem("Member")]
		public ObjectInformation[] Members
		{
			get
			{
				return _members;
			}
			set
			{
				_members = value;
			}
		}
	}
}
