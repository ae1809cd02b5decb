/*
 * Declares the XmlSerializer shapes for modify, move and delete messages and for a principal
 * record. Request classes implement IXmlObjectRequestType and report a fixed RequestType string,
 * while each response class pairs a Controls list with an optional Error element. Each XmlRoot
 * gives the element name and namespace that XmlObjectSerializer matches when it chooses a type for
 * reading a document.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    #region ModifyObject Request and Response

    /// <summary>
    /// Scalar fields travel as attributes of the root element. Each array uses a wrapper element
    /// with one child per item, for example Attributes containing Attribute elements.
    /// </summary>
    [XmlRoot("ModifyRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlModifyObjectRequest : IXmlObjectRequestType
    {
        [XmlAttribute("dn")]
        public string DN;
        [XmlAttribute("objectGUID")]
        public string ObjectGuidString;
        [XmlAttribute("objectClass")]
        public string ObjectClass;
        /// <summary>
        /// A null array writes no Attributes wrapper, and a document without one leaves the field
        /// null, which ConvertXmlObjectArrayToArsAttributeCollection treats as empty.
        /// </summary>
        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// A fixed operation name that is separate from the ModifyRequest root name.
        /// </summary>
        public string RequestType
        {
            get { return "ModifyObject"; }
        }
    }

    [XmlRoot("ModifyResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlModifyObjectResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// Null when the response carries no Error element.
        /// </summary>
        [XmlElement("Error")]
        public XmlError Error;
    }

    #endregion

    #region MoveObject Request and Response

    [XmlRoot("MoveRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlMoveObjectRequest : IXmlObjectRequestType
    {
        [XmlAttribute("dn")]
        public string DN;
        [XmlAttribute("newContainerDN")]
        public string NewContainerDN;
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        public string RequestType
        {
            get { return "MoveObject"; }
        }
    }

    [XmlRoot("MoveResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlMoveObjectResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        [XmlElement("Error")]
        public XmlError Error;
    }

    #endregion

    #region DeleteObject Request and Response

    [XmlRoot("DeleteResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlDeleteObjectResponse
    {
        [XmlArray("Controls")]
        [XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        [XmlElement("Error")]
        public XmlError Error;
    }

    #endregion

    #region XmlPrincipal

    public class XmlPrincipalAccount
    {
        [XmlAttribute("sid")]
        public string SidString;
        /// <summary>
        /// Because it is a value type, this bool is always written, as true or false, even when
        /// never set.
        /// </summary>
        [XmlAttribute("isDSAdmin")]
        public bool IsAdministrator;
    }

    public class XmlPrincipalApplication
    {
        [XmlAttribute("objectGUID")]
        public string GuidString;
    }

    public class XmlPrincipalPolicy
    {
        [XmlAttribute("policyObjectGUID")]
        public string PolicyObjectGuidString;
        [XmlAttribute("policyID")]
        public string PolicyID;
    }

    /// <summary>
    /// Each of the three parts is optional; a null part writes no element.
    /// </summary>
    public class XmlPrincipal
    {
        [XmlElement("Account")]
        public XmlPrincipalAccount Account;
        [XmlElement("Policy")]
        public XmlPrincipalPolicy Policy;
        [XmlElement("Application")]
        public XmlPrincipalApplication Application;
    }

    #endregion
}
