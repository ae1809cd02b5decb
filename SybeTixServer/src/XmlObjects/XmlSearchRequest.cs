/*
 * XML shape of a search: base DN, scope, filter string, page size, the attribute names wanted, and
 * controls.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Requests;

namespace SybeTixServer.XmlObjects
{
    /// <summary>
    /// Scope is written by enum member name, and PageSize is always written, with 0 when unset.
    /// </summary>
    [XmlRootAttribute("SearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlSearchRequest : IXmlObjectRequestType
    {
        // dn attribute
        [XmlAttributeAttribute("dn")]
        public string DN;

        // scope attribute
        [XmlAttributeAttribute("scope")]
        public SearchScope Scope;

        // filter attribute
        [XmlAttributeAttribute("filter")]
        public string Filter;

        // pageSize attribute
        [XmlAttributeAttribute("pageSize")]
        public int PageSize;

        // AttributeName elements
        [XmlArray("AttributeNames")]
        [XmlArrayItem("AttributeName", typeof(XmlArsAttributeName))]
        public XmlArsAttributeName[] AttributeNames;

        // Control elements
        [XmlArray("Controls")]
        [XmlArrayItem("Control", typeof(XmlArsControl))]
        public XmlArsControl[] Controls;
        #region IXmlObjectRequestType Members
        /// <summary>
        /// Reports Search, while the root element is SearchRequest.
        /// </summary>
        public String RequestType { get { return "Search"; } }
        #endregion
    }
}
