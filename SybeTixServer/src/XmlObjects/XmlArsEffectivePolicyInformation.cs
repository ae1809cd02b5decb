/*
 * Records, for a named attribute, a policy object Guid, an entry name, a numeric type and values,
 * plain or encrypted, with extension content kept as raw XML.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// The root name matters only when an instance is serialized on its own; inside a request each
    /// entry is an Info element.
    /// </summary>
    [XmlRootAttribute("EffectivePolicyInformation",
   Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlArsEffectivePolicyInformation
    {
        // Name attribute
        [XmlAttributeAttribute("Name")]
        public String AttributeName;
        // Type attribute 
        [XmlAttributeAttribute("Type")]
        public int Type;
        // Policy Object attribute
        [XmlAttributeAttribute("ObjectID")]
        public Guid PolicyObjectID;
        // Entry Name attribute
        [XmlAttributeAttribute("EntryName")]
        public string PolicyEntryName;
        // Value element
        [XmlArray("Values")]
        [XmlArrayItem("Value")]
        public XmlArsAttributeValue[] Values;

        // encrypted attribute
        [XmlAttributeAttribute("encrypted")]
        public bool Encrypted;
        /// <summary>
        /// Omits the encrypted attribute unless Encrypted is true; assignments from reading are
        /// ignored.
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
        /// Unmapped child elements land here, so they are written back unchanged.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
    }
}
