/*
 * Carries the outcome of a NotificationTemplatePreview request: the rendered HTML in two variants,
 * the position of a template error and the reply intro texts. It reports the same request type
 * string that NotificationTemplatePreviewRequest passes to its base constructor. It exposes an
 * empty control collection.
 */
namespace SybeTixServer.Common.Services
{
    using SybeTixServer.Requests;

    public class NotificationTemplatePreviewResponse : Response
    {
        public override string RequestType
        {
            get { return "NotificationTemplatePreview"; }
        }

        /// <summary>
        /// Always returns the shared empty collection, so this response contributes no controls.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get
            {
                return EmptyArsControlCollection.Instance;
            }
        }

        /// <summary>
        /// Gets or sets HTML content of notification
        /// with <tt>&lt;body&gt;</tt> and <tt>&lt;head&gt;</tt> tags trimmed off.
        /// </summary>
        public string HtmlText
        {
            get { return _htmlText; }
            set { _htmlText = value; }
        }

        public string OutlookHtmlText { get; set; }

        /// <summary>
        /// Error line in the body of notification.
        /// </summary>
        public int ErrorLine
        {
            get { return _errorLine; }
            set { _errorLine = value; }
        }

        /// <summary>
        /// Error offset in the body of notification.
        /// </summary>
        public int ErrorColumn
        {
            get { return _errorColumn; }
            set { _errorColumn = value; }
        }

        public string ReplyRejectIntro
        {
            get
            {
                return _replyRejectIntro;
            }
            set
            {
                _replyRejectIntro = value;
            }
        }

        public string ReplyApproveIntro
        {
            get
            {
                return _replyApproveIntro;
            }
            set
            {
                _replyApproveIntro = value;
            }
        }

        public string ReplyEscalateIntro
        {
            get
            {
                return _replyEscalateIntro;
            }
            set
            {
                _replyEscalateIntro = value;
            }
        }

        /// <summary>
        /// Both positions start at -1 and change only when a caller assigns them.
        /// </summary>
        private int _errorLine = -1;
        private int _errorColumn = -1;

        private string _htmlText;

        private string _replyApproveIntro;
        private string _replyRejectIntro;

        private string _replyEscalateIntro;
    }
}
