/*
 * XML shape of a delete request, naming the object only by DN and carrying optional controls.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("DeleteRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeleteObjectRequest : IXmlObjectRequestType
    {
        // dn attribute
        [XmlAttributeAttribute("dn")]
        public string DN;

        // Control elements
        [XmlArray("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        #region IXmlObjectRequestType Members
        /// <summary>
        /// Reports DeleteObject, while the root element is DeleteRequest.
        /// </summary>
        public String RequestType { get { return "DeleteObject"; } }
        #endregion
    }
}
