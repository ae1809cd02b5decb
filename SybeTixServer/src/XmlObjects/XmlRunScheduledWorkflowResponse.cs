/*
 * Reply to a scheduled workflow run, carrying only the returned controls.
 */
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot("RunScheduledWorkflowResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlRunScheduledWorkflowResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;
	}
}
