/*
 * Wraps an error reply as an XmlDocument captured through XmlAnyElement instead of typed members.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	public class XmlError
	{
		[XmlAnyElement()]
		public XmlDocument ErrorDocument;
	}
}
