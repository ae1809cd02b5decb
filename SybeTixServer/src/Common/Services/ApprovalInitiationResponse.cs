using System.Xml;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Security.Cryptography;

using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// Reads and writes a single "requestId" element. There is no setter, so the value comes only
    /// from ReadXml.
    /// </summary>
    public class ApprovalInitiationResponse : IXmlSerializable
    {
        private string requestId;
        public string RequestId
        {
            get { return this.requestId; }
        }
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // This first moves past the wrapper element. ReadElementString then requires the next
            // element to be named "requestId", and the wrapper's end element is read last.
            reader.Read();
            this.requestId = reader.ReadElementString("requestId");
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteElementString("requestId", requestId);
        }

        #endregion
    }
}
