/*
 * Pairs the initiator of a task action with the execute-task-action request, and converts that
 * pair to and from an XML object and an XML string through the shared serializer on Request. The
 * response is never stored here; it is read from the request, so on load the request is rebuilt
 * first and its response is then filled from the XML.
 */
using System.Xml.Serialization;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
	public class TaskActionRecord
	{
		public InitiatorInformation Initiator
		{
			get { return _initiator; }
			set { _initiator = value; }
		}
		
		public ExecuteTaskActionRequest Request
		{
			get { return _request; }
			set { _request = value; }
		}
		
		/// <summary>
		/// Null when no request is set; otherwise whatever the request holds.
		/// </summary>
		public ExecuteTaskActionResponse Response
		{
			get
			{
				if(_request == null)
					return null;
				
				return _request.Response;
			}
		}
		
		public XmlTaskActionRecord ToXmlObject()
		{
			XmlTaskActionRecord xmlRecord = new XmlTaskActionRecord();
			xmlRecord.Initiator = _initiator;
			
			if(_request != null)
			{
				xmlRecord.Request = (XmlExecuteTaskActionRequest)_request.ToXmlObject();
				xmlRecord.Response = (XmlExecuteTaskActionResponse)_request.Response.ToXmlObject(_request);
			}
			
			return xmlRecord;
		}
		
		public static TaskActionRecord FromXml(string xml)
		{
			object o = SybeTixServer.Requests.Request.XmlSerializer.Deserialize(typeof(XmlTaskActionRecord), xml);
			return FromXmlObject((XmlTaskActionRecord)o);
		}
		
		public string ToXml()
		{
			return SybeTixServer.Requests.Request.XmlSerializer.Serialize(ToXmlObject());
		}
		
		public static TaskActionRecord FromXmlObject(XmlTaskActionRecord source)
		{
			TaskActionRecord target = new TaskActionRecord();
			target._initiator = source.Initiator;
			
			if(source.Request != null)
			{
				target._request = (ExecuteTaskActionRequest)SybeTixServer.Requests.Request.FromXmlObject(source.Request);
				// Must follow the request rebuild, since the response object is reached through
				// the request and is initialized with it.
				target._request.Response.InitFromXmlObject(target._request, source.Response);
			}
			
			return target;
		}
		
		private ExecuteTaskActionRequest _request;
		private InitiatorInformation _initiator;
	}
}
