using System;
using System.Xml.Serialization;
using System.Xml;
namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// Type, PolicyObjectID and CanFix are value types with no Specified member, so XmlSerializer
    /// always writes them. CanFix appears as "false" when unset.
    /// </summary>
    [XmlRootAttribute("CheckPolicyInformation",
   Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlArsPolicyInformation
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
        // Message attribute
        [XmlAttributeAttribute("Message")]
        public string Message;
        // Can_Fix attribute
        [XmlAttributeAttribute("CanFix")]
        public bool CanFix;
        // Specific to Active Roles 6.0. Extension elements and attributes.
        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;
        /// <summary>
        /// Unrecognized attributes and elements land here and are written back out unchanged.
        /// </summary>
        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
    }
}
