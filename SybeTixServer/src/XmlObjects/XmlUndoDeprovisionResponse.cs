/*
 * Reply to an undo-deprovision request: returned controls and an optional Error element with a
 * serialized exception.
 */
using System.Xml.Serialization;


namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("UndoDeprovisionResponse",
        Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlUndoDeprovisionResponse
    {
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        [XmlArray("Controls")]
        public XmlArsControl[] Controls;

        [XmlElementAttribute("Error")]
        public XmlError Error;
    }

}
