/*
 * XML shape of a create request: DN, object class, attributes, controls, and an optional object
 * GUID kept as a string.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("CreateRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCreateObjectRequest : IXmlObjectRequestType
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
        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute", typeof(XmlArsAttribute))]
        public XmlArsAttribute[] Attributes;

        // Control elements
        [XmlArray("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        #region IXmlObjectRequestType Members
        /// <summary>
        /// Reports CreateObject, while the root element is CreateRequest.
        /// </summary>
        public String RequestType { get { return "CreateObject"; } }
        #endregion
    }
}
