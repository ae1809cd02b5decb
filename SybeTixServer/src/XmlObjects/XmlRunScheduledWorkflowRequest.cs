/*
 * Describes a request to run the workflow at DN; IsStartedBySchedule tells whether the schedule
 * started the run or it was run on demand.
 */
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot("RunScheduledWorkflowRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlRunScheduledWorkflowRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;

		[XmlAttribute("isStartedBySchedule")]
		public bool IsStartedBySchedule;

		public string RequestType
		{
			get
			{
				return "RunScheduledWorkflow";
			}
		}
	}
}
