using SybeTixServer.Common.Services;
using System;

namespace SybeTixServer.Common.Services
{
    using SybeTixServer.Common.Services.Configuration;
    using SybeTixServer.Requests;

    public class NotificationTemplatePreviewRequest : Request
    {
        internal NotificationTemplatePreviewRequest()
            : base("NotificationTemplatePreview")
        { }

        /// <summary>
        /// The same response instance is returned for the whole life of the request.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Gets an object containing the results of execution of this
        /// request.
        /// </summary>
        public NotificationTemplatePreviewResponse Response
        {
            get { return _response; }
        }

        /// <summary>
        /// Creates an instance of <see cref="NotificationTemplatePreviewRequest"/>.
        /// </summary>
        public static NotificationTemplatePreviewRequest Create()
        {
            return new NotificationTemplatePreviewRequest();
        }

        /// <summary>
        /// Notification configuration to preview.
        /// </summary>
        public NotificationConfiguration NotificationConfiguration
        {
            get { return _notificationConfig; }
            set { _notificationConfig = value; }
        }
        /// <summary>
        /// ApprovalDefinition
        /// </summary>
        public ApprovalDefinition ApprovalDefinition
        {
            get { return _approvalDefinition; }
            set { _approvalDefinition = value; }
        }

        /// <summary>
        /// Notification type
        /// </summary>
        public string NotificationType
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Gets or sets request operation.
        /// </summary>
        public Operation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        public Task Task
        {
            get { return _task; }
            set { _task = value; }
        }

        /// <summary>
        /// Gets or sets the tasks of the operation.
        /// </summary>
        public TaskCollection OperationTasks
        {
            get { return _operationTasks; }
            set { _operationTasks = value; }
        }

        /// <summary>
        /// Number of tasks.
        /// </summary>
        public int TasksCount { get; set; }

        /// <summary>
        /// Gets or sets GUID of the current workflow task.
        /// </summary>
        public Guid CurrentWorkflowTaskGuid { get; set; }

        /// <summary>
        /// Gets or sets flags indicating in which context the template should be tested.
        /// </summary>
        public NotificationPreviewRequestFlags ContextFlags { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the notification template will be
        /// used to issue an e-mail report of perviously requested approval task.
        /// </summary>
        public bool ReportAttached { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the notification template will be
        /// used to send e-mails where the body consists of links to approval tasks.
        /// </summary>
        public bool ApprovalByLinks
        {
            get { return _approvalByLinks; }
            set { _approvalByLinks = value; }
            
        }

        /// <summary>
        /// Gets or sets the value that indicates whether this request should return a rendered single title
        /// for notification templates.
        /// </summary>
        public bool IsSingleTitle
        {
            get { return _isSingleTitle; }
            set { _isSingleTitle = value; }
        }

        /// <summary>
        /// Gets or sets the value that indicates whether this request should return a rendered multi-body
        /// for notification templates.
        /// </summary>
        public bool IsMultiBody
        {
            get { return _isMultiBody; }
            set { _isMultiBody = value; }
        }

        /// <summary>
        /// Gets or sets the format
        /// </summary>
        public string Format
        {
            get
            {
                // A null or empty format falls back to "HTML". The getter therefore never returns
                // null or empty, even after being set to null.
                return String.IsNullOrEmpty(_format) ? "HTML" : _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets the URL of the Web form used to view or process the operation.
        /// </summary>
        public string WiUrl
        {
            get;
            set;
        }

        private NotificationConfiguration _notificationConfig;
        private ApprovalDefinition _approvalDefinition;
        private Operation _operation;
        private Task _task;
        private TaskCollection _operationTasks;
        private readonly NotificationTemplatePreviewResponse _response = new NotificationTemplatePreviewResponse();
        /// <summary>
        /// By default a preview assumes approval-definition context.
        /// NotificationTemplatePreviewType lists the accepted values.
        /// </summary>
        private string _type = NotificationTemplatePreviewType.ApprovalDefinition;
        private string _format;
        private bool _approvalByLinks;
        /// <summary>
        /// A single title is rendered unless turned off, while multi-body is off by default.
        /// </summary>
        private bool _isSingleTitle = true;
        private bool _isMultiBody;
    }
}
