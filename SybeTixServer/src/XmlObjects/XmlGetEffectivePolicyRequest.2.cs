/*
 * Describes a GetEffectivePolicy request for the object at DN: its class, controls, attributes,
 * and effective-policy entries. Unknown XML attributes and elements are kept in the Extended
 * arrays.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// Read and written under the EffectivePolicyResult root, while RequestType reports
    /// GetEffectivePolicy.
    /// </summary>
    [XmlRoot("EffectivePolicyResult", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlGetEffectivePolicyRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlAttribute("objectClass")]
		public string ObjectClass;
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes;
		[XmlArray("EffectivePolicyInformation"), XmlArrayItem("Info")]
		public XmlArsEffectivePolicyInformation[] EffectivePolicyInformation;

        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;

        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;


        public string RequestType
        {
            get
            {
                return "GetEffectivePolicy";
            }
        }   
	}
}
