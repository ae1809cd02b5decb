/*
 * Holds a request's current status, timestamp and details reference, each serialized as an XML
 * attribute.
 */
using System;

using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	public class XmlRequestStatus
	{
		[XmlAttribute("currentStatus")]
		public string CurrentStatus;

		[XmlAttribute("timestamp")]
		public DateTime Timestamp;

		[XmlAttribute("detailsRef")]
		public string DetailsReference;
	}
}
