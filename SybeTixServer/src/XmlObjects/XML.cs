/*
 * Classes that XmlSerializer maps onto request and response documents, all in one shared XML
 * namespace, for creating, deleting, modifying and moving objects named by a dn. Each request type
 * reports a fixed RequestType name through IXmlObjectRequestType. Each response carries its
 * controls plus an optional Error, whose document ExceptionToXmlError builds. Attributes and
 * controls share one value type. Attributes and child elements that no member maps are kept in
 * ExtendedAttributes and ExtendedElements, so they survive a read and rewrite.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	public class XmlAdministrationService
	{
		[XmlAttribute("guid")]
		public string GuidString;
		[XmlIgnore]
		public Guid Guid
		{
			// Parses on every read; a null GuidString throws ArgumentNullException and a malformed
			// one throws FormatException.
			get { return new Guid(GuidString); }
			// Writes the default form of 32 hex digits grouped 8-4-4-4-12 with hyphens.
			set { GuidString = value.ToString(); }
		}
	};

	[XmlRoot("Value", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlArsAttributeValue
	{
		/// <summary>
		/// XmlSerializer needs a parameterless constructor to create instances while reading.
		/// </summary>
		public XmlArsAttributeValue()
		{
		}

		public XmlArsAttributeValue(string value)
		{
			XmlValue = value;
		}

		/// <summary>
		/// Holds the text inside the Value element rather than a child element or attribute.
		/// </summary>
		[XmlText(typeof(string))]
		public string XmlValue;
		[XmlAttribute("base64")]
		public bool Base64;
		/// <summary>
		/// Follows XmlSerializer's Specified convention: when false, the base64 attribute is not
		/// written, and on reading it is set true if the attribute is present.
		/// </summary>
		[XmlIgnore]
		public bool Base64Specified;
	};

	[XmlRoot("Attribute", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlArsAttribute
	{
		[XmlAttribute("name")]
		public string Name;
		[XmlAttribute("operation")]
		public ArsAttributeOperation Operation;
		[XmlAttribute("type")]
		public ArsAttributeType Type;
		/// <summary>
		/// Serialized as a Values wrapper holding one Value element per item; a null array writes
		/// no wrapper at all.
		/// </summary>
		[XmlArray("Values"), XmlArrayItem("Value")]
		public XmlArsAttributeValue[] Values;
		[XmlAttribute("encrypted")]
		public bool Encrypted;
		[XmlArray("EncryptedValues"), XmlArrayItem("Value")]
		public XmlArsAttributeValue[] EncryptedValues;
		/// <summary>
		/// Catches attributes and child elements that the other members don't map, so they are kept
		/// on reading and written back out.
		/// </summary>
		[XmlAnyAttribute]
		public System.Xml.XmlAttribute[] ExtendedAttributes;
		[XmlAnyElement]
		public System.Xml.XmlElement[] ExtendedElements;

		[XmlIgnore]
		public bool EncryptedSpecified { get { return Encrypted; } set {} }
	};

	[XmlRoot("AttributeName", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlArsAttributeName
	{
		[XmlAttribute("name")]
		public string Name;
	};

	/// <summary>
	/// Uses the same value layout as XmlArsAttribute, keyed by id and source instead of name,
	/// operation and type.
	/// </summary>
	[XmlRoot("Control", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlArsControl
	{
		[XmlAttribute("id")]
		public string ID;
		[XmlAttribute("source")]
		public string Source;
		[XmlArray("Values"), XmlArrayItem("Value")]
		public XmlArsAttributeValue[] Values;
		[XmlAttribute("encrypted")]
		public bool Encrypted;
		[XmlArray("EncryptedValues"), XmlArrayItem("Value")]
		public XmlArsAttributeValue[] EncryptedValues;
		[XmlAnyAttribute]
		public System.Xml.XmlAttribute[] ExtendedAttributes;
		[XmlAnyElement]
		public System.Xml.XmlElement[] ExtendedElements;

		/// <summary>
		/// Same rule as XmlArsAttribute: the encrypted attribute is written only when set.
		/// </summary>
		[XmlIgnore]
		public bool EncryptedSpecified { get { return Encrypted; } set { } }
	};

	[XmlRoot("CreateRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlCreateObjectRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		/// <summary>
		/// Kept as the raw string rather than parsed to a Guid, so the attribute text round-trips
		/// unchanged.
		/// </summary>
		[XmlAttribute("objectGUID")]
		public string ObjectGuidString;
		[XmlAttribute("objectClass")]
		public string ObjectClass;
		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes;
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		/// <summary>
		/// A fixed name reported through IXmlObjectRequestType; it has only a getter, so
		/// XmlSerializer does not write it.
		/// </summary>
		public string RequestType { get { return "CreateObject"; } }
	};

	[XmlRoot("CreateResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlCreateObjectResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
		/// <summary>
		/// Holds the serialized exception document; when it is null, no Error element is written.
		/// </summary>
		[XmlElement("Error")]
		public XmlError Error;
	};

	[XmlRoot("DeleteRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlDeleteObjectRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		public string RequestType { get { return "DeleteObject"; } }
	};

	[XmlRoot("DeleteResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlDeleteObjectResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
		[XmlElement("Error")]
		public XmlError Error;
	};

	[XmlRoot("ModifyRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlModifyObjectRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlAttribute("objectGUID")]
		public string ObjectGuidString;
		[XmlAttribute("objectClass")]
		public string ObjectClass;
		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes;
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		public string RequestType { get { return "ModifyObject"; } }
	};

	[XmlRoot("ModifyResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlModifyObjectResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
		[XmlElement("Error")]
		public XmlError Error;
	};

	/// <summary>
	/// Besides controls, it carries only dn and newContainerDN, with no attribute list as create
	/// and modify have.
	/// </summary>
	[XmlRoot("MoveRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlMoveObjectRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlAttribute("newContainerDN")]
		public string NewContainerDN;
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		public string RequestType { get { return "MoveObject"; } }
	};

	[XmlRoot("MoveResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlMoveObjectResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
		[XmlElement("Error")]
		public XmlError Error;
	};

	/// <summary>
	/// Uses the same wrapper layout as XmlArsAttribute, but with UnifiedPropertyType and
	/// XmlUnifiedPropertyValue items and without an operation or an encrypted flag.
	/// </summary>
	[XmlRoot("Property", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public sealed class XmlUnifiedProperty
	{
		[XmlAttribute("name")]
		public string Name;
		[XmlAttribute("type")]
		public UnifiedPropertyType Type;
		[XmlArray("Values"), XmlArrayItem("Value")]
		public XmlUnifiedPropertyValue[] Values;
		[XmlArray("EncryptedValues"), XmlArrayItem("Value")]
		public XmlUnifiedPropertyValue[] EncryptedValues;
		[XmlAnyAttribute]
		public System.Xml.XmlAttribute[] ExtendedAttributes;
		[XmlAnyElement]
		public System.Xml.XmlElement[] ExtendedElements;
	};
}
