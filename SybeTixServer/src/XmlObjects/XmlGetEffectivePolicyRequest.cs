/*
 * XML shape of an effective policy query for the object at DN: its class, controls, attributes and
 * policy information entries, plus extension content kept as raw XML.
 */
using System;
using System.Xml;
using System.Xml.Serialization;


namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// The root element is EffectivePolicyResult, so a document must use that name to be read as
    /// this type.
    /// </summary>
    [XmlRootAttribute("EffectivePolicyResult",
    Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlGetEffectivePolicyRequest : IXmlObjectRequestType
    {
        // dn attribute
        [XmlAttributeAttribute("dn")]
        public string DN;

        // objectClass attribute
        [XmlAttributeAttribute("objectClass")]
        public string ObjectClass;

        // Control elements
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        [XmlArray("Controls")]
        public XmlArsControl[] Controls;

        // Attribute elements
        [XmlArrayItem("Attribute", typeof(XmlArsAttribute))]
        [XmlArray("Attributes")]
        public XmlArsAttribute[] Attributes;

        /// <summary>
        /// Each entry is an Info element inside EffectivePolicyInformation.
        /// </summary>
        [XmlArrayItem("Info", typeof(XmlArsEffectivePolicyInformation))]
        [XmlArray("EffectivePolicyInformation")]
        public XmlArsEffectivePolicyInformation[] EffectivePolicyInformation;

        // Specific to Active Roles 6.0. Extension elements and attributes.
        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;
        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
        #region IXmlObjectRequestType Members

        /// <summary>
        /// Reports GetEffectivePolicy, a name that differs from the root element.
        /// </summary>
        public string RequestType
        {
            get { return "GetEffectivePolicy"; }
        }

        #endregion
    }
}
