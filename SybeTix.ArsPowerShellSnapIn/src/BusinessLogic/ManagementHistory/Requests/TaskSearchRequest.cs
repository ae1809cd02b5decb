/*
 * Wraps a deserialized XML task search request, created directly or from a file or string, and
 * serializes it back to XML. It supports no paging cookie: accessing Cookie through IRequest
 * throws NotSupportedException. Equality looks only at page size and the include-operations flag,
 * and every instance has hash code 0.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests
{
	class TaskSearchRequest : ITaskSearchRequest
	{
		readonly XmlTaskSearchRequest xmlRequest;

		public TaskSearchRequest(XmlTaskSearchRequest xmlRequest)
		{
			this.xmlRequest = xmlRequest;
		}

		public static TaskSearchRequest FromFile(string filePath)
		{
			XmlTaskSearchRequest xmlRequest;
			using (var reader = System.Xml.XmlReader.Create(filePath))
			{
				var inputSerializer = new XmlSerializer(typeof(XmlTaskSearchRequest));
				xmlRequest = (XmlTaskSearchRequest)inputSerializer.Deserialize(reader);
			}
			return new TaskSearchRequest(xmlRequest);
		}

		public static TaskSearchRequest FromString(string xmlRequest)
		{
			XmlTaskSearchRequest request;
			using (var reader = new StringReader(xmlRequest))
			{
				var inputSerializer = new XmlSerializer(typeof(XmlTaskSearchRequest));
				request = (XmlTaskSearchRequest)inputSerializer.Deserialize(reader);
			}
			return new TaskSearchRequest(request);
		}

		/// <summary>
		/// This is an explicit implementation, so reading or writing Cookie through IRequest
		/// throws. Code that sets the cookie between pages cannot drive this request.
		/// </summary>
		string IRequest.Cookie
		{
			get { throw new System.NotSupportedException(); }
			set { throw new System.NotSupportedException(); }
		}
		
		/// <summary>
		/// Reachable only through an IRequest reference, because the implementation is explicit.
		/// </summary>
		string IRequest.Serialize()
		{
			var builder = new StringBuilder();
			using (var writer = new StringWriter(builder))
			{
				var serializer = new System.Xml.Serialization.XmlSerializer(typeof(XmlTaskSearchRequest));
				serializer.Serialize(writer, xmlRequest);
			}
			return builder.ToString();
		}

		public int PageSize
		{
			get { return xmlRequest.PageSize; }
		}

		public override bool Equals(object obj)
		{
			var request = obj as TaskSearchRequest;
			return (request != null) && this.Equals(request);
		}

		public bool Equals(TaskSearchRequest request)
		{
			if (object.ReferenceEquals(null, request))
			{
				return false;
			}

			if (request.xmlRequest.PageSize != xmlRequest.PageSize)
			{
				return false;
			}

			// The filter is not compared, so requests that differ only in their filter count as
			// equal.
			if (request.xmlRequest.IncludeOperations != xmlRequest.IncludeOperations)
			{
				return false;
			}
			
			return true;
		}

		public override int GetHashCode()
		{
			// A constant value keeps hashing consistent with Equals.
			return 0;
		}

		/// <summary>
		/// Gives code in the same assembly the underlying XML object. Changes made through it show
		/// up in Serialize and Equals.
		/// </summary>
		internal XmlTaskSearchRequest XmlRequest
		{
			get { return xmlRequest; }
		}
	}
}
