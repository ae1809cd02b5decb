/*
 * Carries one policy-compliance result for an attribute: which policy object and entry raised it,
 * its message, and whether it can be fixed. The Extended arrays keep any unrecognized XML
 * attributes and elements through a read and write.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot("CheckPolicyInformation", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlArsPolicyInformation
	{
		[XmlAttribute("Name")]
		public string AttributeName;
		[XmlAttribute("Type")]
		public Int32 Type;
		[XmlAttribute("ObjectID")]
		public Guid PolicyObjectID;
		[XmlAttribute("EntryName")]
		public string PolicyEntryName;
		[XmlAttribute("Message")]
		public string Message;
		[XmlAttribute("CanFix")]
		public bool CanFix;

        [XmlAnyAttribute()]
        public XmlAttribute[] ExtendedAttributes;

        [XmlAnyElement()]
        public XmlElement[] ExtendedElements;
	}
}
