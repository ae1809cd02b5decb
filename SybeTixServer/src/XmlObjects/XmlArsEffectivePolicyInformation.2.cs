/*
 * Holds one effective-policy entry for an attribute as XmlSerializer maps it: the attribute name,
 * the policy object and entry, plain and encrypted value lists, and catch-all arrays that keep
 * unknown XML attributes and elements.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot("EffectivePolicyInformation", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlArsEffectivePolicyInformation
	{
		[XmlAttribute("Name")]
		public string AttributeName;
		[XmlAttribute("Type")]
		public Int32 Type;
		[XmlAttribute("ObjectID")]
		public Guid PolicyObjectID;
		[XmlAttribute("EntryName")]
		public string PolicyEntryName;
		[XmlArray("Values"), XmlArrayItem("Value")]
		public XmlArsAttributeValue[] Values;

		// Info on encrypted attributes
		[XmlAttribute("encrypted")]
		public bool Encrypted;
		[XmlArray("EncryptedValues"), XmlArrayItem("Value")]
		public XmlArsAttributeValue[] EncryptedValues;

        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;

        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;


        /// <summary>
        /// Follows the XmlSerializer member-Specified pattern, so the encrypted attribute is
        /// written only when Encrypted is true. The setter discards what the serializer assigns on
        /// read, because Encrypted itself carries the value.
        /// </summary>
        [XmlIgnore()]
		public bool EncryptedSpecified
		{
			get
			{
				return Encrypted;
			}
			set
			{
				//
				// Needed for serialization of the encrypted attribute
				//
			}
		}
	}
}
