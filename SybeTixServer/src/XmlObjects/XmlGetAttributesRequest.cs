/*
 * XML shape of a get request: the object by DN, optional GUID string and class, the attribute
 * names wanted, and controls.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("GetRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlGetAttributesRequest : IXmlObjectRequestType
    {
        // dn attribute
        [XmlAttributeAttribute("dn")]
        public string DN;

        // objectGUID attribute
        [XmlAttributeAttribute("objectGUID")]
        public string ObjectGuidString;

        // objectClass attribute
        [XmlAttributeAttribute("objectClass")]
        public string ObjectClass;

        // Attribute elements
        [XmlArrayItem("AttributeName", typeof(XmlArsAttributeName))]
        [XmlArray("AttributeNames")]
        public XmlArsAttributeName[] AttributeNames;

        // Control elements
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        [XmlArray("Controls")]
        public XmlArsControl[] Controls;
        #region IXmlObjectRequestType Members
        /// <summary>
        /// Reports GetAttributes, while the root element is GetRequest.
        /// </summary>
        public String RequestType { get { return "GetAttributes"; } }
        #endregion
    }

}
