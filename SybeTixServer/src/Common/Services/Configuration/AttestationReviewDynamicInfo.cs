/*
 * Carries the runtime group statistics of an attestation review as a single GroupInfo element and
 * converts them to and from XML. Serialization uses one static XmlSerializer. The string overload
 * of FromXml wraps the text in a reader that has no XmlResolver and then delegates to the
 * XmlReader overload.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text;

namespace SybeTixServer.Common.Services.Configuration {
	/// <summary>
	/// Because XmlRoot sets a namespace, documents read by FromXml must put the root element in
	/// that same namespace, or deserialization fails.
	/// </summary>
	[Obsolete]
	[XmlRoot ("AttestationReviewDynamicInfo", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class AttestationReviewDynamicInfo {
		private static XmlSerializer _serializer =
			new XmlSerializer (typeof (AttestationReviewDynamicInfo));

		private AttestationReviewGroupInfo _groups;
		
		[XmlElement ("GroupInfo")]
		public AttestationReviewGroupInfo GroupInfo {
			get { return _groups; }
			set { _groups = value; }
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

		public static AttestationReviewDynamicInfo FromXml (XmlReader source)
		{
			return (AttestationReviewDynamicInfo)_serializer.Deserialize (source);
		}

		public static AttestationReviewDynamicInfo FromXml (String xml)
		{
			using (StringReader xmlSource = new StringReader (xml)) {
				using (XmlTextReader xmlReader = new XmlTextReader (xmlSource)) {
					// External DTDs and entities referenced by the text are not resolved.
					xmlReader.XmlResolver = null;
					return FromXml (xmlReader);
				}
			}
		}
	}
}
