/*
 * Wraps a serialized exception document, written inline as raw XML.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    public class XmlError
    {

        /// <summary>
        /// ArsExceptionSerializer fills and reads this document.
        /// </summary>
        [XmlAnyElement]
        public XmlDocument ErrorDocument;
    }
}
