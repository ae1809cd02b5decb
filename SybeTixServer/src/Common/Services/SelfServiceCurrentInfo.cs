using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// Holds information about the current user,
    /// to be displayed via the Self-Service Application UI.
    /// </summary>
    public class SelfServiceCurrentInfo
    {
        /// <summary>
        /// Number of pending requests on the current user's behalf.
        /// </summary>
        [XmlAttribute("requestCount")]
        public int RequestCount;

        /// <summary>
        /// Serializes this instance to an XML string.
        /// </summary>
        /// <returns>Resultant XML string.</returns>
        public string ToXml()
        {
            var result = new StringBuilder();
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            // Omitting the XML declaration lets the result be embedded in other XML.
            settings.OmitXmlDeclaration = true;
            // The writer must be disposed before the builder is read, so that buffered output is
            // flushed.
            using (var writer = XmlWriter.Create(result, settings))
            {
                ToXml(writer);
            }
            return result.ToString();
        }

        /// <summary>
        /// Serializes this instance to an XML destination.
        /// </summary>
        /// <param name="destination">XML destination to store serialized data in.</param>
        public void ToXml(XmlWriter destination)
        {
            _serializer.Serialize(destination, this);
        }

        /// <summary>
        /// Converts the specified XML data to an instance of <see cref="SelfServiceCurrentInfo"/>.
        /// </summary>
        /// <param name="source">Source to read serialized data from.</param>
        /// <returns>Deserialized instance.</returns>
        public static SelfServiceCurrentInfo FromXml(XmlReader source)
        {
            return (SelfServiceCurrentInfo)_serializer.Deserialize(source);
        }

        /// <summary>
        /// Converts the specified XML string to an instance of <see cref="SelfServiceCurrentInfo"/>.
        /// </summary>
        /// <param name="xml">Source string to read serialized data from.</param>
        /// <returns>Deserialized instance.</returns>
        public static SelfServiceCurrentInfo FromXml(string xml)
        {
            using (var sr = new StringReader(xml))
            {
                using (XmlReader r = XmlReader.Create(sr))
                {
                    return FromXml(r);
                }
            }
        }

        /// <summary>
        /// Serializer object for <see cref="SelfServiceCurrentInfo"/>.
        /// </summary>
        private static XmlSerializer _serializer = new XmlSerializer(typeof(SelfServiceCurrentInfo));
    }
}
