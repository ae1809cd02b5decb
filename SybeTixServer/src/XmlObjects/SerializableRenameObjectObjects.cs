/*
 * XmlSerializer shapes for a rename request, which names the object by DN and gives its new RDN,
 * and for the matching response with controls and an optional error.
 */
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("RenameRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlRenameObjectRequest : IXmlObjectRequestType
    {
        [XmlAttribute("dn")]
        public string DN;
        [XmlAttribute("newRDN")]
        public string NewRdn;
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// A fixed operation name that is separate from the RenameRequest root name.
        /// </summary>
        public string RequestType
        {
            get { return "RenameObject"; }
        }
    }

    [XmlRoot("RenameResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlRenameObjectResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        [XmlElement("Error")]
        public XmlError Error;
    }
}
