/*
 * Reply to a search, carrying only controls; no result entries are modeled here.
 */
using System.Xml.Serialization;
using SybeTixServer;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("SearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlSearchResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
	}
}
