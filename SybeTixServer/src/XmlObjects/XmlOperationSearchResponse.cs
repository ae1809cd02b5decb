/*
 * Defines the reply to an operation search: the found operations, related tasks of four kinds, a
 * lastPage flag and a Cookie string matching the element the request carries.
 */
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.OperationSearchResponse, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlOperationSearchResponse
	{
		[XmlArray ("Operations")]
		[XmlArrayItem ("Operation")]
		public XmlOperation[]											Operations;

		/// <summary>
		/// Each task is written as an element named for its class, for example an XmlApprovalTask
		/// as ApprovalTask. An object of any other type cannot be serialized in this array.
		/// </summary>
		[XmlArrayItem ("WorkflowTask", typeof (XmlWorkflowTask))]
		[XmlArrayItem ("ApprovalTask", typeof (XmlApprovalTask))]
		[XmlArrayItem ("ScheduledLinkTask", typeof (XmlScheduledLinkTask))]
		[XmlArrayItem ("NotificationTask", typeof (XmlNotificationTask))]
		[XmlArray ("RelatedTasks")]
		public object[]													RelatedTasks;

		[XmlAttribute ("lastPage")]
		public bool														LastPage;

		[XmlElement ("Cookie")]
		public string													Cookie;
	}
}
