/*
 * Reply to a deprovision request: the returned controls and an optional Error element.
 */
using System.Xml.Serialization;
using SybeTixServer;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("DeprovisionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlDeprovisionResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		[XmlElement("Error")]
		public XmlError Error;
	}
}
