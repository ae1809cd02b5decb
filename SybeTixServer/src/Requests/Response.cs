/*
 * Base for a request's response object: it holds an optional error, exposes controls, and converts
 * itself to and from the XML object model through a provider chosen by its RequestType string.
 * Every conversion method first requires that the given request already holds this instance as its
 * Response, then hands the work to that provider. The XML-string and XmlWriter overloads only add
 * a serialization step through Request.XmlSerializer. UndoDeprovisionResponse fixes the type name,
 * and its simple subclass keeps its own control collection.
 */
using System;
using System.Xml;

namespace SybeTixServer.Requests
{
    public abstract class Response : IDisposable
    {
        private Exception _error;

        public abstract string RequestType { get; }
        /// <summary>
        /// Response types without controls share one empty collection instance.
        /// </summary>
        public virtual ArsControlCollection Controls
        {
            get { return EmptyArsControlCollection.Instance; }
        }

        public Exception Error
        {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Joins the messages of the error and each inner exception, outermost first, one per line:
        /// an outer message A wrapping inner B gives A, CRLF, B, and with no error the result is an
        /// empty string.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                System.Text.StringBuilder res = new System.Text.StringBuilder();
                for (Exception e = _error; e != null; e = e.InnerException)
                {
                    // No separator goes before the first message.
                    if (e != _error)
                        res.Append("\r\n");
                    res.Append(e.Message);
                }
                return res.ToString();
            }
        }

        /// <summary>
        /// Does nothing in the base; SimpleUndoDeprovisionResponse overrides it to copy its
        /// controls.
        /// </summary>
        public virtual void CopyTo(Response response) { }

        #region IDisposable Members

        /// <summary>
        /// Runs cleanup with disposing true, then keeps the finalizer from running it a second time
        /// with false.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        ~Response()
        {
            // Reached only when Dispose was not called; false is the usual signal that managed
            // objects must not be touched.
            Dispose(false);
        }
        #endregion

        public void InitFromXmlObject(Request request, object xmlObject)
        {
            // The provider works through the request rather than this object, so the request must
            // be the one that owns this response.
            if (!object.ReferenceEquals(request.Response, this))
                throw new InvalidOperationException();
            IRequestTypeProvider requestTypeProvider = Request.GetRequestTypeProvider(this.RequestType);
            if (requestTypeProvider == null)
                throw new InvalidOperationException();
            requestTypeProvider.ConvertXmlObjectToResponse(xmlObject, request);
        }

        public object ToXmlObject(Request request)
        {
            if (!object.ReferenceEquals(request.Response, this))
                throw new InvalidOperationException();
            IRequestTypeProvider requestTypeProvider = Request.GetRequestTypeProvider(this.RequestType);
            if (requestTypeProvider != null)
                return requestTypeProvider.ConvertResponseToXmlObject(request);
            throw new InvalidOperationException();
        }

        public void ToXml(Request request, XmlWriter writer)
        {
            Request.XmlSerializer.Serialize(ToXmlObject(request), writer);
        }

        public string ToXml(Request request)
        {
            return Request.XmlSerializer.Serialize(ToXmlObject(request));
        }

        public void InitFromXml(XmlReader reader, Request request)
        {
            object xmlObject = Request.XmlSerializer.Deserialize(reader);
            InitFromXmlObject(request, xmlObject);
        }

        public void InitFromXml(string xml, Request request)
        {
            object xmlObject = Request.XmlSerializer.Deserialize(xml);
            InitFromXmlObject(request, xmlObject);
        }
    }
    /// <summary>
    /// Fixes the type name UndoDeprovision, which is the key Response uses to look up the
    /// conversion provider.
    /// </summary>
    public abstract class UndoDeprovisionResponse : Response
    {
        public override string RequestType
        {
            get { return "UndoDeprovision"; }
        }

    }

    internal class SimpleUndoDeprovisionResponse : UndoDeprovisionResponse
    {
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public override void CopyTo(Response response)
        {
            SimpleUndoDeprovisionResponse responseCopy = (SimpleUndoDeprovisionResponse)response;
            // The target must be a SimpleUndoDeprovisionResponse, or the cast throws
            // InvalidCastException; only the controls are copied.
            this.Controls.CopyTo(responseCopy.Controls);
        }
    }
}
