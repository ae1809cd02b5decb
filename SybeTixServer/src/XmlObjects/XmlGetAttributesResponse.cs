/*
 * Reply to a get request, carrying the returned attributes and controls; it has no Error element.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("GetResponse",
        Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlGetAttributesResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        [XmlArrayItem("Attribute", typeof(XmlArsAttribute))]
        [XmlArray("Attributes")]
        public XmlArsAttribute[] Attributes;
    }

}
