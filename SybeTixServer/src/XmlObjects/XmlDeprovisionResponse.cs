/*
 * Reply to a deprovision request: returned controls and an optional Error element holding a
 * serialized exception.
 */
using System.Xml.Serialization;


namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("DeprovisionResponse",
        Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeprovisionResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        [XmlElementAttribute("Error")]
        public XmlError Error;
    }

}
