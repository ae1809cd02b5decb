/*
 * Defines the request for a paged workflow task search, mirroring the operation search request but
 * with a flag to include related operations instead of tasks.
 */
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.TaskSearchRequest, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlTaskSearchRequest : IXmlObjectRequestType
	{
		/// <summary>
		/// Returns a literal rather than a RequestTypes constant; being get-only, it is not
		/// serialized.
		/// </summary>
		public string	RequestType	{ get { return "WorkflowTaskSearch"; } }

		[XmlElement ("Cookie")]
		public string									Cookie;

		[XmlAttribute ("includeOperations")]
		public bool										IncludeOperations;

		[XmlElement ("Filter")]
		public WorkflowObjectFilter						Filter;

		[XmlAttribute ("pageSize")]
		public int 										PageSize;

		[XmlAttribute ("viewName")]
		public string									ViewName;
	}
}
