/*
 * Reads and writes the request ID returned when an approval is initiated, using custom XML
 * serialization of a single requestId child element.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow
{
	public class ApprovalInitiationResponse : IXmlSerializable
	{
		public string RequestId
		{
			get
			{
				return requestId;
			}
		}


		public XmlSchema GetSchema()
		{
			return null;
		}


		/// <summary>
		/// The reader starts on the wrapper element. Read steps inside it, requestId must be the
		/// first child, and ReadEndElement consumes the wrapper's closing tag.
		/// </summary>
		public void ReadXml (XmlReader reader)
		{
			reader.Read();
			requestId = reader.ReadElementString ("requestId");
			reader.ReadEndElement();
		}


		public void WriteXml (XmlWriter writer)
		{
			writer.WriteElementString ("requestId", requestId);
		}


		private string requestId;
	}
}
