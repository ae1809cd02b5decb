/*
 * Describes a CheckPolicyCompliance request for the object at DN: its class, controls, the
 * attributes to check, and the compliance entries. Unknown XML attributes and elements are kept in
 * the Extended arrays.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("CheckPolicyCompliance", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlCheckPolicyComplianceRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlAttribute("objectClass")]
		public string ObjectClass;
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes;
		[XmlArray("PolicyComplianceInformation"), XmlArrayItem("Info")]
		public XmlArsPolicyInformation[] ComplianceInfo;

        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;

        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;


        /// <summary>
        /// Read-only, so XmlSerializer does not write it; it only tells callers which request kind
        /// this object is.
        /// </summary>
        public string RequestType
        {
            get
            {
                return "CheckPolicyCompliance";
            }
        }
	}
}
