/*
 * Defines the reply to a task search: tasks of four kinds, the related operations, a lastPage flag
 * and a Cookie string.
 */
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.TaskSearchResponse, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlTaskSearchResponse
	{
		/// <summary>
		/// On read, the name of each child element selects its class; for example,
		/// ScheduledLinkTask yields an XmlScheduledLinkTask. Only these four classes can be
		/// written.
		/// </summary>
		[XmlArray ("Tasks")]
		[XmlArrayItem ("WorkflowTask", typeof (XmlWorkflowTask))]
		[XmlArrayItem ("ApprovalTask", typeof (XmlApprovalTask))]
		[XmlArrayItem ("ScheduledLinkTask", typeof (XmlScheduledLinkTask))]
		[XmlArrayItem ("NotificationTask", typeof (XmlNotificationTask))]
		public object []												Tasks;

		[XmlArray ("RelatedOperations")]
		[XmlArrayItem ("Operation")]
		public XmlOperation[]											RelatedOperations;

		[XmlAttribute ("lastPage")]
		public bool														LastPage;

		[XmlElement ("Cookie")]
		public string													Cookie;
	}
}
