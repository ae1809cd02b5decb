/*
 * XML form of a control, identified by id and source, with plain or encrypted values and
 * pass-through extension content.
 */
using System.Xml.Serialization;
using System.Xml;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("Control", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlArsControl
    {

        [XmlAttributeAttribute("id")]
        public string ID;

        [XmlAttributeAttribute("source")]
        public string Source;


        [XmlArray("Values")]
        [XmlArrayItem("Value")]
        public XmlArsAttributeValue[] Values;

        // encrypted attribute
        [XmlAttributeAttribute("encrypted")]
        public bool Encrypted;

        /// <summary>
        /// The encrypted attribute is written only when Encrypted is true; the setter discards
        /// values assigned on reading.
        /// </summary>
        [XmlIgnore]
        public bool EncryptedSpecified
        {
            get { return this.Encrypted; }
            set { }
        }
        [XmlArray("EncryptedValues")]
        [XmlArrayItem("Value")]
        public XmlArsAttributeValue[] EncryptedValues;

        // Specific to Active Roles 6.0. Extension elements and attributes.
        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;
        /// <summary>
        /// Catches child elements the class does not map, so they are written back unchanged.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
    }
}
