namespace SybeTixServer.Requests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    using SybeTixServer;
    using SybeTixServer.XmlObjects;

    /// <summary>
    /// Provides access to an ARS request operation.
    /// </summary>
    public abstract class Request : IDisposable, ICloneable
    {
        /// <summary>
        /// The library's own request types (directory requests and the workflow requests) are
        /// known from the start.
        /// </summary>
        static Request()
        {
            RegisterRequestTypeProvider(DefaultRequestTypeProvider.Instance);
            RegisterRequestTypeProvider(SybeTixServer.Common.Services.WorkflowRequestTypeProvider.Instance);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="requestType">The request type.</param>
        protected Request(string requestType)
        {
            // The type string is the key used to find the provider for XML conversion and cloning,
            // so it must match a registered request type.
            this.requestType = requestType;
        }

        /// <summary>
        /// Gets a value that represents the type of the request.
        /// </summary>
        public string RequestType
        {
            get { return requestType; }
        }

        /// <summary>
        /// Gets or sets the distinguished name of the object subject to the request.
        /// </summary>
        /// <exception cref="System.NotSupportedException">This request does not support the DN property.</exception>
        public virtual string DN
        {
            get { return string.Empty; }
            // Request types without a target object reject DN assignment; subclasses that have one
            // override both accessors.
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets access to the request controls.
        /// </summary>
        public virtual ArsControlCollection Controls
        {
            // Requests that take no controls share a single empty collection.
            get { return EmptyArsControlCollection.Instance; }
        }

        /// <summary>
        /// Provides access to the response associated with this request.
        /// </summary>
        public Response Response
        {
            // Routes through the virtual GetResponse so subclasses supply the response instance.
            get { return GetResponse(); }
        }

        /// <summary>
        /// Returns the default implementation of the XML serializer used with requests.
        /// </summary>
        public static XmlObjectSerializer XmlSerializer
        {
            get { return _xmlSerializer; }
        }

        /// <summary>
        /// Creates an instance of a request object with the specified type.
        /// </summary>
        public static Request Create(string requestType)
        {
            // Checked explicitly, because the dictionary lookup would otherwise throw with a less
            // specific message.
            if (requestType == null) {
                throw new ArgumentNullException("requestType");
            }
            IRequestTypeProvider provider = GetRequestTypeProvider(requestType);
            if (provider == null) {
                throw new ArgumentException(ErrorStrings.UnknownRequestType, requestType);
            }
            // Any error or wrong type from the provider passes through to the caller unchanged.
            Request result = provider.CreateRequest(requestType);
            return result;
        }

        /// <summary>
        /// Registers a given provider to make it possible to use request types
        /// that are supported by that provider.
        /// </summary>
        public static void RegisterRequestTypeProvider(IRequestTypeProvider provider)
        {
            if (provider == null) {
                throw new ArgumentNullException("provider");
            }
            lock(InternalSyncObject) {
                // Copy-on-write: a new dictionary is built and then swapped in, so lock-free
                // readers in GetRequestTypeProvider never see one that is being modified. A
                // provider registered later for the same request type replaces the earlier one.
                var providers = new Dictionary<string, IRequestTypeProvider>(_providers);
                foreach (string supportedRequest in provider.SupportedRequestTypes) {
                    providers[supportedRequest] = provider;
                }
                _providers = providers;

                // XML type registration happens under the same lock so concurrent registrations
                // cannot interleave.
                foreach (Type supportedXmlRequestType in provider.SupportedXmlRequestTypes) {
                    _xmlSerializer.RegisterType(supportedXmlRequestType);
                }
            }
        }

        /// <summary>
        /// Gets a request type provider object if it is able to support a specific
        /// type of requests.
        /// </summary>
        /// <param name="requestType">Request type.</param>
        /// <returns>A request type provider object, or <c>null</c> if none is available.</returns>
        public static IRequestTypeProvider GetRequestTypeProvider(string requestType)
        {
            IRequestTypeProvider provider;
            // Reads the current dictionary reference without locking, which relies on the
            // copy-on-write in RegisterRequestTypeProvider. A null requestType throws
            // ArgumentNullException.
            _providers.TryGetValue(requestType, out provider);
            return provider;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object InternalSyncObject
        {
            get {
                // Lazy creation: CompareExchange publishes only the first object, so every thread
                // locks on the same instance even if several create one at once.
                if (s_InternalSyncObject == null) {
                    object obj = new object();
                    Interlocked.CompareExchange(ref s_InternalSyncObject, obj, null);
                }
                return s_InternalSyncObject;
            }
        }

        /// <summary>
        /// Returns the response associated with this request.
        /// </summary>
        protected abstract Response GetResponse();

        /// <summary>
        /// Creates a request object based on its XML object representation.
        /// </summary>
        /// <param name="xmlObject">XML object that represents a request.</param>
        /// <returns>Request object.</returns>
        public static Request FromXmlObject(object xmlObject)
        {
            // Null or any object not implementing IXmlObjectRequestType throws
            // InvalidOperationException.
            var xmlObjectRequest = xmlObject as IXmlObjectRequestType;
            if (xmlObjectRequest == null) {
                throw new InvalidOperationException();
            }

            // The request type stored in the XML object selects the provider, and the same
            // provider then fills in the new request.
            Request request = Create(xmlObjectRequest.RequestType);
            request.InitFromXmlObject(xmlObject);
            return request;
        }

        /// <summary>
        /// Initializes the current request based on an object that represents that
        /// request in an XML format.
        /// </summary>
        /// <param name="xmlObject">XML object that represents a request.</param>
        public void InitFromXmlObject(object xmlObject)
        {
            // The provider must still be registered for this request's type; otherwise
            // InvalidOperationException is thrown.
            var provider = GetRequestTypeProvider(RequestType);
            if (provider == null) {
                throw new InvalidOperationException();
            }

            provider.ConvertXmlObjectToRequest(xmlObject, this);
        }

        /// <summary>
        /// Returns an object that represents the current request in an XML format.
        /// </summary>
        public object ToXmlObject()
        {
            var provider = GetRequestTypeProvider(RequestType);
            if (provider != null) {
                return provider.ConvertRequestToXmlObject(this);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Returns an XML representation of the current request.
        /// </summary>
        public void ToXml(System.Xml.XmlWriter writer)
        {
            // The provider's conversion runs first; an unregistered type throws before any XML is
            // written.
            _xmlSerializer.Serialize(ToXmlObject(), writer);
        }

        /// <summary>
        /// Returns an XML representation of the current request.
        /// </summary>
        public virtual string ToXml()
        {
            return _xmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// Initializes the current request based on its XML representation.
        /// </summary>
        /// <param name="reader">XML reader to read data from.</param>
        public void InitFromXml(System.Xml.XmlReader reader)
        {
            // The deserialized object is applied to this instance, so its request type must be one
            // this request's provider can convert.
            object xmlObject = _xmlSerializer.Deserialize(reader);
            InitFromXmlObject(xmlObject);
        }

        /// <summary>
        /// Initializes the current request based on its XML representation.
        /// </summary>
        /// <param name="xml">XML data to read from.</param>
        public void InitFromXml(string xml)
        {
            object xmlObject = _xmlSerializer.Deserialize(xml);
            InitFromXmlObject(xmlObject);
        }

        /// <summary>
        /// Creates a <c>Request</c> object with the information provided in the specified XML string.
        /// </summary>
        public static Request FromXml(string xml)
        {
            object xmlObject = _xmlSerializer.Deserialize(xml);
            return FromXmlObject(xmlObject);
        }

        /// <summary>
        /// Creates a <c>Request</c> object with the information provided in the specified XML reader.
        /// </summary>
        public static Request FromXml(System.Xml.XmlReader reader)
        {
            object xmlObject = _xmlSerializer.Deserialize(reader);
            return FromXmlObject(xmlObject);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Creates a new request details object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new request details object that is a copy of this instance.</returns>
        public virtual Request Clone()
        {
            // A fresh instance comes from the registered provider, so cloning also requires the
            // type to be registered. Subclasses copy their own state after this call.
            Request newRequest = Create(RequestType);
            this.Response.CopyTo(newRequest.Response);
            return newRequest;
        }

        /// <summary>
        /// Frees up the resources associated with this request object.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize prevents the finalizer from running after an explicit Dispose.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees up the unmanaged resources associated with this request object,
        /// and optionally releases the managed resources as well.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The response is a managed object, so it is touched only on an explicit Dispose,
            // never from the finalizer.
            if (disposing) {
                Response response = GetResponse();
                if (response != null) {
                    response.Dispose();
                }
            }
        }

        /// <summary></summary>
        ~Request()
        {
            // Passes false so finalization never touches the response, which may already have been
            // finalized.
            Dispose(false);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<string, IRequestTypeProvider> _providers = new Dictionary<string, IRequestTypeProvider>();
        private static readonly XmlObjectSerializer _xmlSerializer = new XmlObjectSerializer();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object s_InternalSyncObject;
        /// <summary>
        /// Set once in the constructor and never changed, so the provider lookup for an instance
        /// stays stable.
        /// </summary>
        protected readonly string requestType;
    }

    /// <summary>
    /// Represents an ARS request to undo deprovisioning the specified object.
    /// </summary>
    public abstract class UndoDeprovisionRequest : Request
    {
        /// <summary>
        /// Initializes a new instance of the <c>UndoDeprovisionRequest</c> class.
        /// </summary>
        public UndoDeprovisionRequest(UndoDeprovisionResponse response)
          : base("UndoDeprovision")
        {
            // The same instance is returned by both GetResponse and the typed Response property.
            _response = response;
        }

        /// <summary>
        /// Provides access to the response associated with this request.
        /// </summary>
        protected override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Provides access to the response associated with this request.
        /// </summary>
        public new UndoDeprovisionResponse Response
        {
            // Hides the base property to give a typed result; both properties return the same
            // object.
            get {
                return _response;
            }
        }

        /// <summary>
        /// Gets the collection of attributes of the object to undo deprovisioning.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }

        /// <summary>
        /// Initializes a new instance of the <c>UndoDeprovisionRequest</c> class.
        /// </summary>
        public static UndoDeprovisionRequest Create()
        {
            // Throws InvalidCastException if the provider registered for "UndoDeprovision" returns
            // a different request type.
            return (UndoDeprovisionRequest)Request.Create("UndoDeprovision");
        }

        private readonly UndoDeprovisionResponse _response;
    }

    // Implementation of undo deprovision request
    internal class SimpleUndoDeprovisionRequest : UndoDeprovisionRequest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleUndoDeprovisionRequest() : base(new SimpleUndoDeprovisionResponse())
        {
        }

        public override string DN
        {
            get {
                return _dn;
            }
            set {
                // Null is rejected so DN is never null; the default is an empty string.
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                _dn = value;
            }
        }

        public override ArsControlCollection Controls
        {
            get {
                return _controls;
            }
        }

        public override ArsAttributeCollection Attributes
        {
            get {
                return _attributes;
            }
        }

        public override Request Clone()
        {
            // The cast assumes the provider for "UndoDeprovision" creates this class. The base
            // clone has already copied the response.
            SimpleUndoDeprovisionRequest undoProvisionRequest = (SimpleUndoDeprovisionRequest)base.Clone();
            undoProvisionRequest.DN = this.DN;
            this.Attributes.CopyTo(undoProvisionRequest.Attributes);
            // Controls are copied as clones, so the two requests do not share control instances.
            this.Controls.CopyTo(undoProvisionRequest.Controls);

            return undoProvisionRequest;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
    }
}
