/*
 * Records one task action as an XML element that pairs the initiator with the
 * ExecuteTaskActionRequest and ExecuteTaskActionResponse, each stored whole as a child element.
 */
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.TaskActionRecord, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlTaskActionRecord
	{
		[XmlElement ("Initiator")]
		public InitiatorInformation										Initiator;
		[XmlElement ("ExecuteTaskActionRequest")]
		public XmlExecuteTaskActionRequest								Request;
		[XmlElement ("ExecuteTaskActionResponse")]
		public XmlExecuteTaskActionResponse								Response;
	}
}
