/*
 * XML shape of a policy compliance check for the object at DN: its class, controls, attributes and
 * a list of policy information entries, plus extension content kept as raw XML.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("CheckPolicyCompliance",
        Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlCheckPolicyComplianceRequest : IXmlObjectRequestType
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
        /// Each entry is an Info element inside PolicyComplianceInformation, carrying the entry's
        /// message and its CanFix flag.
        /// </summary>
        [XmlArrayItem("Info", typeof(XmlArsPolicyInformation))]
        [XmlArray("PolicyComplianceInformation")]
        public XmlArsPolicyInformation[] ComplianceInfo;

        // Specific to Active Roles 6.0. Extension elements and attributes.
        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;
        /// <summary>
        /// Unknown child elements are kept here, so extension content survives reading and writing.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
        #region IXmlObjectRequestType Members

        /// <summary>
        /// Constant name reported through IXmlObjectRequestType; here it matches the root element
        /// name.
        /// </summary>
        public string RequestType
        {
            get { return "CheckPolicyCompliance"; }
        }

        #endregion


    }
}
