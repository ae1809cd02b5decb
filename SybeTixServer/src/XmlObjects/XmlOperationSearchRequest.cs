/*
 * Defines the request for a paged search over workflow operations, holding a filter, a page size,
 * a view name, a Cookie string and a flag to include tasks in the reply.
 */
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.OperationSearchRequest, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlOperationSearchRequest : IXmlObjectRequestType
	{
		/// <summary>
		/// This property is get-only, so XmlSerializer skips it; the request kind comes from the
		/// class, not from the XML.
		/// </summary>
		public string	RequestType	{ get { return RequestTypes.OperationSearch; } }

		[XmlElement ("Cookie")]
		public string									Cookie;

		[XmlAttribute ("includeTasks")]
		public bool										IncludeTasks;

		[XmlElement ("Filter")]
		public WorkflowObjectFilter						Filter;

		[XmlAttribute ("pageSize")]
		public int 										PageSize;

		[XmlAttribute ("viewName")]
		public string									ViewName;
	}
}
