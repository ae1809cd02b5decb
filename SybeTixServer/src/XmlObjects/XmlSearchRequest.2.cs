/*
 * Describes a directory search from the base DN with a scope, a filter text, a page size, the
 * attribute names to return, and controls.
 */
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer;
using SybeTixServer.Requests;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("SearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlSearchRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlAttribute("scope")]
        public SearchScope Scope;
		[XmlAttribute("filter")]
		public string Filter;
		/// <summary>
		/// An absent pageSize attribute leaves this at 0.
		/// </summary>
		[XmlAttribute("pageSize")]
		public int PageSize;

		[XmlArray("AttributeNames"), XmlArrayItem("AttributeName")]
		public XmlArsAttributeName[] AttributeNames;

		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;		

		public string RequestType
		{
			get
			{
				return "Search";
			}
		}
	}
}
