/*
 * A status record carried entirely as XML attributes; Timestamp, as a DateTime, is always written
 * even when unset.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    public class XmlRequestStatus
    {
        [XmlAttribute("currentStatus")]
        public string CurrentStatus;
        [XmlAttribute("timestamp")]
        public DateTime Timestamp;
        [XmlAttribute("detailsRef")]
        public string DetailsReference;
    }
}
