/*
 * Search request for application data that names itself as the ApplicationDataSearch request type
 * and carries a filter and a page size.
 */
using System.Xml.Serialization;
using SybeTixServer.Common.Services;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("ApplicationDataSearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlApplicationDataSearchRequest : IXmlObjectRequestType
    {
        #region IXmlObjectRequestType members

        /// <summary>
        /// A get-only property, so the serializer never writes it to the XML.
        /// </summary>
        public string RequestType
        {
            get
            {
                return "ApplicationDataSearch";
            }
        }

        #endregion IXmlObjectRequestType members

        // Settable by the sender of the request.

        [XmlElement("Filter")]
        public WorkflowObjectFilter Filter = null;

        /// <summary>
        /// Always written, as 0 when unset, because an int cannot be null.
        /// </summary>
        [XmlAttribute("pageSize")]
        public int PageSize;
    }
}
