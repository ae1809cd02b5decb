/*
 * Describes a request to restore the deleted object at DN, with LastKnownDN giving where it was
 * before deletion, plus controls.
 */
using System.Xml.Serialization;
using SybeTixServer;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("UnDeleteRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlUnDeleteRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;

		[XmlAttribute("lastKnownDN")]
		public string LastKnownDN;

		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		public string RequestType
		{
			get
			{
				return "UnDeleteObject";
			}
		}
	}
}
