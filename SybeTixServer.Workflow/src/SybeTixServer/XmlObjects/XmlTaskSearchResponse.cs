/*
 * XML-serializable root of a task search response, holding a mixed task list, related operations,
 * a lastPage attribute and a Cookie element.
 */
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot ("TaskSearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlTaskSearchResponse
	{
		/// <summary>
		/// Tasks is object[] because XmlSerializer picks each item's type from its element name, so
		/// an ApprovalTask element becomes an XmlApprovalTask.
		/// </summary>
		[XmlArray ("Tasks")]
		[XmlArrayItem ("ApprovalTask", typeof (XmlApprovalTask))]
		[XmlArrayItem ("ScheduledLinkTask", typeof (XmlScheduledLinkTask))]
		[XmlArrayItem ("GroupMembershipReviewTask", typeof (XmlGroupMembershipReviewTask))]
		public object[] Tasks;

		[XmlArray ("RelatedOperations")]
		[XmlArrayItem ("Operation", typeof (XmlOperation))]
		public XmlOperation[] RelatedOperations;

		[XmlAttribute ("lastPage")]
		public bool LastPage;

		[XmlElement ("Cookie")]
		public string Cookie;
	}
}
