using System;
using System.Security.Principal;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a request to resolve identifiers to AD objects.
    /// </summary>
    public class LookupRequest : Request
    {
        #region Private members

        /// <summary>
        /// Created once in the constructor. GetResponse and the Response property both return this
        /// same instance, so every caller sees one response.
        /// </summary>
        private readonly LookupResponse _response;
        /// <summary>
        /// Represents the name of server used for lookup.
        /// </summary>
        private string _computerName;

        /// <summary>
        /// Indicates whether to return the GUIDs for the objects.
        /// </summary>
        private bool _returnGuid = false;

        /// <summary>
        /// Indicates whether to return the SIDs for the objects.
        /// </summary>
        private bool _returnSid = false;

        /// <summary>
        /// Indicates whether to return the object classes for the objects. 
        /// </summary>
        private bool _returnObjectClass = false;

        /// <summary>
        /// Indicates whether to return the DNs for the objects.
        /// </summary>
        private bool _returnDN = false;

        /// <summary>
        /// Indicates whether to return account names for the objects.
        /// </summary>
        private bool _returnAccountName = false;

        /// <summary>
        /// The identifiers to resolve use the same LookupItem type as the results in
        /// LookupResponse.Results.
        /// </summary>
        private readonly LookupItemCollection _objects = new LookupItemCollection();
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupRequest"/> class.
        /// </summary>
        public LookupRequest()
            : base("Lookup")
        {
            // All Return flags start false, so a new request asks for no GUIDs, SIDs, object
            // classes, DNs or account names until they are set.
            _response = new LookupResponse();
        }

        #endregion
        #region Methods

        protected override Response GetResponse()
        {
            // Returns the same instance as the Response property, never a new one.
            return _response;
        }

        #endregion

        /// <summary>
        /// Specifies the response containing the result of processing the request.
        /// </summary>
        public LookupResponse Response
        {
            get { return _response; }
        }

        /// <summary>
        /// Specifies the identifiers of the AD objects to resolve.
        /// </summary>
        public LookupItemCollection Objects
        {
            get { return _objects; }
        }

        /// <summary>
        /// Creates a new <see cref="LookupRequest"/> object.
        /// </summary>
        public static LookupRequest Create()
        {
            // Creates the request through the Request factory with the "Lookup" type name. If the
            // factory returns a different type for that name, the cast throws
            // InvalidCastException.
            return (LookupRequest)Request.Create("Lookup");
        }

        /// <summary>
        /// Specifies the name of a server to use for the lookup.
        /// </summary>
        public string ComputerName
        {
            get
            {
                return _computerName;
            }
            set
            {
                // No check is made, so null is allowed and is also the initial value.
                _computerName = value;
            }
        }

        /// <summary>
        /// Specifies whether to return the GUIDs for the objects.
        /// </summary>
        public bool ReturnGuid
        {
            get
            {
                return _returnGuid;
            }
            set
            {
                _returnGuid = value;
            }
        }

        /// <summary>
        /// Specifies whether to return the SIDs for the objects.
        /// </summary>
        public bool ReturnSid
        {
            get
            {
                return _returnSid;
            }
            set
            {
                _returnSid = value;
            }
        }

        /// <summary>
        /// Specifies whether to return the object classes for the objects.
        /// </summary>
        public bool ReturnObjectClass
        {
            get
            {
                return _returnObjectClass;
            }
            set
            {
                _returnObjectClass = value;
            }
        }

        /// <summary>
        /// Specifies whether to return the DNs for the objects.
        /// </summary>
        public bool ReturnDN
        {
            get
            {
                return _returnDN;
            }
            set
            {
                _returnDN = value;
            }
        }

        /// <summary>
        /// Specifies whether to return account names for the objects.
        /// </summary>
        public bool ReturnAccountName
        {
            get
            {
                return _returnAccountName;
            }
            set
            {
                _returnAccountName = value;
            }
        }

        /// <summary>
        /// Specifies the collection of controls for the operation.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        #region Override Methods

        /// <summary>
        /// Creates a copy of the request.
        /// </summary>
        public override Request Clone()
        {
            // If base.Clone returns any other type, this cast throws InvalidCastException.
            var clone = (LookupRequest)base.Clone();
            clone.ComputerName = ComputerName;
            clone.ReturnAccountName = ReturnAccountName;
            clone.ReturnDN = ReturnDN;
            clone.ReturnGuid = ReturnGuid;
            clone.ReturnObjectClass = ReturnObjectClass;
            clone.ReturnSid = ReturnSid;
            // Controls are copied into the copy's own collection, not shared with it.
            Controls.CopyTo(clone.Controls);
            foreach (var item in Objects)
            {
                // Each identifier is cloned and added to the copy's Objects, so changing the
                // copy's items leaves this request's items unchanged.
                clone.Objects.Add(item.Clone());
            }
            return clone;
        }

        #endregion

        }
}
