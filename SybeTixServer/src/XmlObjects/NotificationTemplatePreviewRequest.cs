/*
 * Request sent to render a notification template preview, plus the response that holds the
 * rendered HTML and reply intro texts. The request bundles the approval definition, the
 * notification configuration, the operation, the current task and the operation's task list.
 * Attributes and elements carry the format and context flags. Polymorphic members are typed
 * object, and the element name decides which concrete task type the serializer uses.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("NotificationTemplatePreviewRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlNotificationTemplatePreviewRequest : IXmlObjectRequestType
    {
        /// <summary>
        /// Typed object, but only XmlApprovalDefinition is mapped. Namespace "" places
        /// ApprovalDefinition outside the root's namespace, and the same applies to
        /// NotificationConfiguration below.
        /// </summary>
        [XmlElement("ApprovalDefinition", typeof(XmlApprovalDefinition), Namespace = "")]
        public object ApprovalDefinition;


        [XmlElement("NotificationConfiguration", Namespace = "")]
        public NotificationConfiguration NotificationConfiguration;


        [XmlElement("Operation")]
        public XmlOperation Operation;


        /// <summary>
        /// The element name picks the type. WorkflowTask gives XmlWorkflowTask, ApprovalTask gives
        /// XmlApprovalTask and NotificationTask gives XmlNotificationTask. Writing any other type
        /// fails serialization.
        /// </summary>
        [XmlElement("WorkflowTask", typeof(XmlWorkflowTask))]
        [System.Xml.Serialization.XmlElement("ApprovalTask", typeof(XmlApprovalTask))]
        [System.Xml.Serialization.XmlElement("NotificationTask", typeof(XmlNotificationTask))]
        public object Task;


        /// <summary>
        /// A mixed list inside an OperationTasks wrapper. Each item's element name picks one of the
        /// four task types, and the order of items is kept.
        /// </summary>
        [XmlArray("OperationTasks")]
        [XmlArrayItem("NotificationTask", typeof(XmlNotificationTask))]
        [XmlArrayItem("ScheduledLinkTask", typeof(XmlScheduledLinkTask))]
        [XmlArrayItem("WorkflowTask", typeof(XmlWorkflowTask))]
        [System.Xml.Serialization.XmlArrayItem("ApprovalTask", typeof(XmlApprovalTask))]
        public object[] OperationTasks;


        [XmlAttribute("format")]
        public string Format;


        [XmlAttribute("approvalByLinks")]
        public bool ApprovalByLinks;


        [XmlAttribute("singleMessage")]
        public bool SingleMessage;


        [XmlAttribute("multiMessage")]
        public bool MultiMessage;


        [XmlAttribute("tasksCount")]
        public int TasksCount;


        [XmlElement("ReportAttached")]
        public bool ReportAttached { get; set; }

        [XmlElement("WiUrl")]
        public string WiUrl { get; set; }


        /// <summary>
        /// An absent element reads as Guid.Empty.
        /// </summary>
        [XmlElement("CurrentWorkflowTaskGuid")]
        public Guid CurrentWorkflowTaskGuid;


        [XmlElement("ContextFlags")]
        public NotificationPreviewRequestFlags ContextFlags;

        /// <summary>
        /// Not serialized because the property is read-only; it exists for IXmlObjectRequestType.
        /// </summary>
        public string RequestType
        {
            get
            {
                return "NotificationTemplatePreview";
            }
        }
    }


    [XmlRoot("NotificationTemplatePreviewResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlNotificationTemplatePreviewResponse
    {
        [XmlElement("HtmlText")]
        public string HtmlText;


        [XmlElement("ReplyApproveIntro")]
        public string ReplyApproveIntro;


        [XmlElement("ReplyRejectIntro")]
        public string ReplyRejectIntro;
    }
}
