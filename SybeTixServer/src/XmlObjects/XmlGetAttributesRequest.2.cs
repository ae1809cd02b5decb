/*
 * Describes a request to read the attributes named in AttributeNames from one object, addressed by
 * DN, GUID text, and class.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("GetRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlGetAttributesRequest : IXmlObjectRequestType
	{

		[XmlAttribute("dn")]
		public string DN;
		/// <summary>
		/// Kept as text with no GUID format check.
		/// </summary>
		[XmlAttribute("objectGUID")]
		public string ObjectGuidString;
		[XmlAttribute("objectClass")]
		public string ObjectClass;

		[XmlArray("AttributeNames"), XmlArrayItem("AttributeName")]
		public XmlArsAttributeName[] AttributeNames;

		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		/// <summary>
		/// Reports GetAttributes, while the root element is GetRequest.
		/// </summary>
		public string RequestType
		{
			get
			{
				return "GetAttributes";
			}
		}
	}
}
