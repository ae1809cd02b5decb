/*
 * XML shape of a copy request: target DN, source object DN, object class, attributes, controls,
 * and an optional object GUID kept as a string.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// Keeping the GUID as a string means an absent attribute stays null instead of having to parse
    /// as a Guid.
    /// </summary>
    [XmlRootAttribute("CopyRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlCopyObjectRequest : IXmlObjectRequestType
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

        // SourceObjectDN attributes
        [XmlAttributeAttribute("sourceObjectDN")]
        public string SourceObjectDN;

        // Attribute elements
        [XmlArrayAttribute("Attributes")]
        [XmlArrayItem("Attribute", typeof(XmlArsAttribute))]
        public XmlArsAttribute[] Attributes;

        // Control elements
        [XmlArrayAttribute("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        #region IXmlObjectRequestType Members
        /// <summary>
        /// Reports CopyObject, even though the root element is CopyRequest.
        /// </summary>
        public String RequestType { get { return "CopyObject"; } }
        #endregion
    }
}
