/*
 * An ASP.NET page that, on load, takes a shared context from MailMessageTemplateHost and prepares
 * a UTF-8 XHTML response. It exposes the parts of that context as properties that fall back to
 * fixed defaults when there is no context. After rendering it parses the output as XML, and if
 * parsing fails it empties the output stream and rethrows. Errors raised during the page run are
 * stored on the context. MailMessageTemplateContext is the shared object, carrying the inputs and
 * owning the output stream.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using SybeTixServer.Common.Services.Configuration;
using System.Xml;

namespace SybeTixServer.Common.Services
{
    public partial class MailMessageTemplate : System.Web.UI.Page
    {
        private MailMessageTemplateContext _context;

        /// <summary>
        /// Finds a resolver by reflection: loads the named assembly, takes the named type and reads
        /// its Instance field, caching the result in _resolver. Any failed step returns null, which
        /// is not cached, so the lookup repeats on the next call. A null resolver on XmlDocument
        /// means external references such as a DTD are not resolved.
        /// </summary>
        private static XmlResolver GetXmlResolver()
        {
            XmlResolver resolver = _resolver;
            if (resolver != null)
                return resolver;

            Assembly assembly = Assembly.Load("SybeTixServer.Service");
            if (assembly == null)
                return null;

            Type resolverType = assembly.GetType("SybeTixServer.Service.StaticDtdResolver");
            if (resolverType == null)
                return null;

            FieldInfo instanceField = resolverType.GetField("Instance");
            if (instanceField == null)
                return null;

            resolver = (XmlResolver)instanceField.GetValue(null);
            _resolver = resolver;
            return resolver;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Taken before any rendering, so the properties below and Render all read the host's
            // context.
            _context = MailMessageTemplateHost.Context;

            Response.ContentEncoding = Encoding.UTF8;
            Response.ContentType = "application/xhtml+xml";
            // Discards anything already buffered so the output starts with this page's own markup.
            Response.Clear();
        }

        protected override void OnUnload(EventArgs e)
        {
            // Only this page's reference is dropped; the context object is left as it is, so its
            // Output and AspxError stay readable by other holders.
            _context = null;

            base.OnUnload(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);

            if (_context == null)
                return;

            // Validate XML
            Response.Flush();
            // Rewinds to offset 0 so the whole of Output is parsed, not just what follows the
            // current position.
            _context.Output.Seek(0, SeekOrigin.Begin);
            try
            {
                System.IO.TextReader sr = new StreamReader(_context.Output);
                XmlDocument xmlDoc = new XmlDocument();
                // The resolver must be set before Load, because any DTD or other external
                // reference is resolved during parsing.
                xmlDoc.XmlResolver = GetXmlResolver();
                xmlDoc.Load(sr);
            }
            catch
            {
                // On a parse failure the stream is rewound and truncated to zero length so no
                // partial output remains. The original exception is then rethrown with its stack
                // intact.
                _context.Output.Seek(0, SeekOrigin.Begin);
                _context.Output.SetLength(0);
                throw;
            }
        }

        /// <summary>
        /// Without a context these properties return fixed defaults: Format "HTML", SingleMessage
        /// true, MultiMessage false, TasksCount 0, and null for the object-valued ones.
        /// </summary>
        public OperationContext Operation
        {
            get
            {
                if (_context == null)
                    return null;

                return _context.Operation;
            }
        }

        public TaskContext Task
        {
            get
            {
                if (_context == null)
                    return null;

                return _context.Task;
            }
        }

        public string Format
        {
            get
            {
                if (_context == null)
                    return "HTML";

                return _context.Format;
            }
        }

        public Configuration.WebUIContext WebUI
        {
            get
            {
                if (_context == null)
                    return null;

                return _context.WebUI;
            }
        }

        public ApprovalMailMessageContext Message
        {
            get
            {
                if (_context == null)
                    return null;

                return _context.Message;
            }
        }

        public bool SingleMessage
        {
            get
            {
                if (_context == null)
                    return true;

                return _context.SingleMessage;
            }
        }

        public bool MultiMessage
        {
            get
            {
                if (_context == null)
                    return false;

                return _context.MultiMessage;
            }
        }

        public int TasksCount
        {
            get
            {
                if (_context == null)
                    return 0;

                return _context.TasksCount;
            }
        }

        public WorkflowNotificationContext Workflow
        {
            get
            {
                if (_context == null)
                    return null;

                return _context.Workflow;
            }
        }

        public ActivityNotificationContext Activity
        {
            get
            {
                if (_context == null)
                    return null;

                return _context.Activity;
            }
        }


        public string HtmlEncode(object o)
        {
            return Encode(o);
        }


        public string HtmlDecode(object o)
        {
            return Decode(o);
        }

        /// <summary>
        /// Null becomes an empty string; any other value is converted with ToString and
        /// attribute-encoded by HttpUtility.
        /// </summary>
        public string HtmlAttributeEncode(object o)
        {
            if (o == null)
                return string.Empty;

            return HttpUtility.HtmlAttributeEncode(o.ToString());
        }


        /// <summary>
        /// Copies the current request error to the context before the base handler runs, so it
        /// stays available there after the page drops its reference.
        /// </summary>
        protected override void OnError(EventArgs e)
        {
            if (_context != null)
            {
                _context.AspxError = HttpContext.Current.Error;
            }

            base.OnError(e);
        }

        /// <summary>
        /// Shared by all page instances; stays null until a lookup succeeds.
        /// </summary>
        private static XmlResolver _resolver;
    }

    /// <summary>
    /// Holds the inputs a template page reads and owns the MemoryStream the page output is checked
    /// from. Output has no setter, so each context keeps its own stream.
    /// </summary>
    public class MailMessageTemplateContext
    {
        public OperationContext Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        public TaskContext Task
        {
            get { return _task; }
            set { _task = value; }
        }

        public WebUIContext WebUI
        {
            get { return _webUI; }
            set { _webUI = value; }
        }

        public ApprovalMailMessageContext Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public WorkflowNotificationContext Workflow { get; set; }

        public ActivityNotificationContext Activity { get; set; }

        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        public ApprovalDefinition ApprovalDefinition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        public string Format { get; set; }

        public MemoryStream Output
        {
            get { return _output; }
        }

        public Exception AspxError
        {
            get { return _aspxError; }
            set { _aspxError = value; }
        }

        public bool SingleMessage { get; set; }

        public bool MultiMessage { get; set; }

        public int TasksCount { get; set; }

        private readonly MemoryStream _output = new MemoryStream();
        private OperationContext _operation;
        private TaskContext _task;
        private WebUIContext _webUI;
        private ApprovalMailMessageContext _message;
        private string _eventType;
        private ApprovalDefinition _definition;
        private System.Exception _aspxError;
    }
}
