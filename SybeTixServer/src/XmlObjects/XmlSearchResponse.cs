/*
 * Reply to a search, carrying only controls.
 */
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("SearchResponse",
        Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlSearchResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;
    }
}
