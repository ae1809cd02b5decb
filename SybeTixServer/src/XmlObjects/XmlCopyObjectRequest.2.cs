/*
 * Describes a request to copy the object at SourceObjectDN to DN, with the new object's class,
 * attributes, and controls.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using SybeTixServer;
using SybeTixServer.Requests;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("CopyRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCopyObjectRequest : IXmlObjectRequestType
    {

        [XmlAttribute("dn")]
        public string DN;
        /// <summary>
        /// The GUID is kept as plain text, so nothing here checks that it is in GUID format.
        /// </summary>
        [XmlAttribute("objectGUID")]
        public string ObjectGuidString;
        [XmlAttribute("objectClass")]
        public string ObjectClass;
        [XmlAttribute("sourceObjectDN")]
        public string SourceObjectDN;

        [XmlArray("Attributes"), XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;

        [XmlArray("Controls"), XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// Reports CopyObject, which differs from the CopyRequest root element name.
        /// </summary>
        public string RequestType
        {
            get
            {
                return "CopyObject";
            }
        }
    }
}
