/*
 * Describes a deprovision request for the object at DN, with controls; RequestType reports
 * Deprovision.
 */
using System.Xml.Serialization;
using SybeTixServer;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("DeprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlDeprovisionRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;

		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;		

		public string RequestType
		{
			get
			{
				return "Deprovision";
			}
		}
	}
}
