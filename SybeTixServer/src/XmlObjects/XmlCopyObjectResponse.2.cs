/*
 * Reply to a copy request: the returned controls, plus an Error element when the copy fails.
 */
using System.Xml.Serialization;
using SybeTixServer;
using SybeTixServer.Requests;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("CopyResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlCopyObjectResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		[XmlElement("Error")]
		public XmlError Error;
	}
}
