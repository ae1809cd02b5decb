/*
 * Holds one page of an operation search: the cookie from the raw XML response and the operations
 * already built from it. Its static Parse deserializes response text with XmlSerializer;
 * OperationSearchResponseParser delegates to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
	public class OperationSearchResponse : IOperationSearchResponse
	{
		private readonly string cookie;
		private readonly IEnumerable<IOperation> operations;

		public OperationSearchResponse(XmlOperationSearchResponse response, IEnumerable<IOperation> operations)
		{
			// Only the cookie is kept from the XML object. The operations arrive separately,
			// already converted.
			this.cookie = response.Cookie;
			this.operations = operations;
		}

		public static XmlOperationSearchResponse Parse(string xmlResponse)
		{
			XmlOperationSearchResponse response;
			using (var reader = new StringReader(xmlResponse))
			{
				var inputSerializer = new XmlSerializer(typeof(XmlOperationSearchResponse));
				// Malformed XML makes Deserialize throw InvalidOperationException.
				response = (XmlOperationSearchResponse)inputSerializer.Deserialize(reader);
			}
			return response;
		}

		public IEnumerable<IOperation> Operations
		{
			get { return operations; }
		}

		public string Cookie
		{
			get { return cookie; }
		}

		public bool LastPage
		{
			// Always throws. OperationSequence finds the end by comparing the page's item count
			// with PageSize instead.
			get { throw new System.NotSupportedException(); }
		}
	}
}
