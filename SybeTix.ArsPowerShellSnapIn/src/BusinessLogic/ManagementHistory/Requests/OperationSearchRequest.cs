/*
 * Wraps a deserialized XML operation search request. It exposes the page size and a writable
 * paging cookie, and can turn the request back into XML text. Instances can be built from a file
 * or a string with XmlSerializer. Equality compares page size, cookie, the include-tasks flag and
 * the filter's name, operator and value. Every instance has the same hash code.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.Workflow;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
	public class OperationSearchRequest : IOperationSearchRequest
	{
		/// <summary>
		/// The constructor stores the reference it receives, so a Cookie set on this wrapper
		/// changes this object. OperationSequence relies on that to request the next page.
		/// </summary>
		readonly XmlOperationSearchRequest xmlRequest;

		public OperationSearchRequest(XmlOperationSearchRequest xmlRequest)
		{
			this.xmlRequest = xmlRequest;
		}

		public static OperationSearchRequest FromFile(string filePath)
		{
			XmlOperationSearchRequest xmlRequest;
			// The using block disposes the reader even when Deserialize throws, and wrong XML
			// surfaces as InvalidOperationException.
			using (var reader = System.Xml.XmlReader.Create(filePath))
			{
				var inputSerializer = new XmlSerializer(typeof(XmlOperationSearchRequest));
				xmlRequest = (XmlOperationSearchRequest)inputSerializer.Deserialize(reader);
			}
			return new OperationSearchRequest(xmlRequest);
		}

		public static OperationSearchRequest FromString(string xmlRequest)
		{
			XmlOperationSearchRequest request;
			using (var reader = new StringReader(xmlRequest))
			{
				var inputSerializer = new XmlSerializer(typeof(XmlOperationSearchRequest));
				request = (XmlOperationSearchRequest)inputSerializer.Deserialize(reader);
			}
			return new OperationSearchRequest(request);
		}

		public string Cookie
		{
			get { return xmlRequest.Cookie; }
			// Writes straight into the XML object, so the next Serialize call carries the new
			// cookie.
			set { xmlRequest.Cookie = value; }
		}

		public string Serialize()
		{
			var builder = new StringBuilder();
			using (var writer = new StringWriter(builder))
			{
				var serializer = new System.Xml.Serialization.XmlSerializer(typeof(XmlOperationSearchRequest));
				serializer.Serialize(writer, xmlRequest);
			}
			return builder.ToString();
		}

		public override bool Equals(object obj)
		{
			// Any other type, or null, fails the cast and compares unequal.
			var request = obj as OperationSearchRequest;
			return (request != null) && this.Equals(request);
		}

		private bool Equals(OperationSearchRequest request)
		{
			if (object.ReferenceEquals(null, request))
			{
				return false;
			}

			if (request.xmlRequest.PageSize != xmlRequest.PageSize)
			{
				return false;
			}

			// String != compares by value, so two null cookies count as equal.
			if (request.xmlRequest.Cookie != xmlRequest.Cookie)
			{
				return false;
			}

			if (request.xmlRequest.IncludeTasks != xmlRequest.IncludeTasks)
			{
				return false;
			}

			// Only Name, Operator and Value are compared. Value uses object.Equals, so it compares
			// by reference unless its type overrides Equals.
			if (!FiltersEqual(request.xmlRequest.Filter, xmlRequest.Filter))
			{
				return false;
			}

			return true;
		}

		private static bool FiltersEqual(WorkflowObjectFilter filter1, WorkflowObjectFilter filter2)
		{
			// Two missing filters count as equal; if only one is missing, the requests differ.
			if ((filter1 == null) && (filter2 == null))
			{
				return true;
			}

			if (filter1 == null)
			{
				return false;
			}

			if (filter2 == null)
			{
				return false;
			}

			if (!string.Equals(filter1.Name, filter2.Name))
			{
				return false;
			}

			if (filter1.Operator != filter2.Operator)
			{
				return false;
			}

			if (!object.Equals(filter1.Value, filter2.Value))
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// A constant hash stays consistent with Equals even though Cookie can change after an
			// instance is stored in a hashed collection.
			return 0;
		}

		public int PageSize
		{
			get { return xmlRequest.PageSize; }
		}
	}
}
