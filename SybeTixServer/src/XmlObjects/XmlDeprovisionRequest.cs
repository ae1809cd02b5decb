/*
 * XML shape of a deprovision request, naming the object only by DN and carrying optional controls.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("DeprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeprovisionRequest : IXmlObjectRequestType
    {
        // dn attribute
        [XmlAttributeAttribute("dn")]
        public string DN;

        // Control elements
        [XmlArrayAttribute("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        #region IXmlObjectRequestType Members
        /// <summary>
        /// Reports Deprovision, while the root element is DeprovisionRequest.
        /// </summary>
        public String RequestType { get { return "Deprovision"; } }
        #endregion
    }
}
