/*
 * XML shape of one named attribute: its operation, type, plain or encrypted values, and unmapped
 * extension content.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("Attribute", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlArsAttribute
    {

        [XmlAttributeAttribute("name")]
        public string Name;

        [XmlAttributeAttribute("operation")]
        public ArsAttributeOperation Operation;

        [XmlAttributeAttribute("type")]
        public ArsAttributeType Type;

        [XmlArrayAttribute("Values")]
        [XmlArrayItemAttribute("Value")]
        public XmlArsAttributeValue[] Values;

        [XmlAttribute("encrypted")]
        public bool Encrypted;

        /// <summary>
        /// The encrypted attribute is written only when Encrypted is true; the empty setter ignores
        /// what the serializer assigns on reading.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool EncryptedSpecified 
        { 
            get { return this.Encrypted; }
            set { }
        }

        [XmlArrayAttribute("EncryptedValues")]
        [XmlArrayItemAttribute("Value")]
        public XmlArsAttributeValue[] EncryptedValues;

        // Specific to Active Roles 6.0. Extension elements and attributes.
        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;
        /// <summary>
        /// Unmapped child elements are kept here on reading and written back, so they survive a
        /// round trip.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
    }
}
