/*
 * XML shape of an undo-deprovision request: the object by DN, attributes and controls.
 */
using System;
using System.Xml.Serialization;


namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("UndoDeprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlUndoDeprovisionRequest : IXmlObjectRequestType
    {
        // dn attribute
        [XmlAttributeAttribute("dn")]
        public string DN;

        // Attribute elements
        [XmlArrayAttribute("Attributes")]
        [XmlArrayItem("Attribute", typeof(XmlArsAttribute))]
        public XmlArsAttribute[] Attributes;

        // Control elements
        [XmlArrayAttribute("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;

        #region IXmlObjectRequestType Members
        /// <summary>
        /// Matches the name returned by UndoDeprovisionResponse.RequestType, which Response uses to
        /// find the conversion provider.
        /// </summary>
        public String RequestType { get { return "UndoDeprovision"; } }
        #endregion
    }
}
