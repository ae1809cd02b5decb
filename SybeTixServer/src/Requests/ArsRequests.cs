using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request
    /// for effective policy information made by the CheckPolicyComplianceRequest class.
    /// </summary>
    public abstract class CheckPolicyComplianceResponse : Response
    {
        /// <summary>
        /// Get a collection of the policy information that contains the special information about the effective policy.
        /// </summary>
        public abstract ICollection<ArsPolicyComplianceInformation> PolicyInformation { get; }

        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "CheckPolicyCompliance";
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to check
    /// whether all mandatory attributes are specified and check the specified attribute values for compliance
    /// with the effective policy in specified Administration Service instance before an object is created or modified.
    /// To send the request to the service, use the Send methods of the Connection class.
    /// </summary>
    public abstract class CorporateRulesRequest : Request
    {
        /// <summary>
        /// Initialize a new instance of the CorporateRulesRequest class.
        /// </summary>
        /// <param name="requestType">the type of request.</param>
        public CorporateRulesRequest(string requestType) : base(requestType)
        {
        }

        /// <summary>
        /// Get or set the type of request to check for compliance with the effective policy settings.  This can be either a GetEffectivePolicy request or a CheckPolicyCompliance request.
        /// 
        /// The values for this are:
        /// GetEffectivePolicy = "GetEffectivePolicy"
        /// CheckPolicyCompliance = "CheckPolicyCompliance"
        /// </summary>
        public abstract string TargetRequestType { get; set; }
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to copy an object
    /// in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    public abstract class CopyObjectRequest : Request
    {
        /// <summary>
        /// The response is supplied once by the derived constructor and the same object is returned
        /// for the life of the request.
        /// </summary>
        private readonly CopyObjectResponse _response;
        /// <summary>
        /// Get or set the distinguished name of the object to copy.
        /// </summary>
        public abstract string SourceObjectDN { get; set; }

        /// <summary>
        /// Get a collection of the attributes to set for the new object.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }

        /// <summary>
        /// Initialize a new instance of the CopyObjectRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public CopyObjectRequest(CopyObjectResponse response) : base("CopyObject")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public CopyObjectResponse Response => _response;

        /// <summary>
        /// Creates a new instance of CopyObjectRequest.
        /// </summary>
        public static CopyObjectRequest Create()
        {
            // The cast throws InvalidCastException if the registered factory for "CopyObject" does
            // not produce a CopyObjectRequest.
            return (CopyObjectRequest)Request.Create("CopyObject");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request 
    /// to copy an object in a specified Administration Service instance, which is made by the CopyObjectRequest class. 
    /// If the request is processed successfully, the response class provides the Controls property that returns a collection of the 
    /// controls to refer to the object copy within the Administration Service and in Active Directory.
    /// </summary>
    /// <seealso cref="CopyObjectRequest"/>
    public abstract class CopyObjectResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "CopyObject";
    }


    /// <summary><para>This is the default concrete implementation of <see cref="CopyObjectRequest"/>.</para>
    /// <para>Not intended for direct use.</para>
    /// </summary>
    /// <seealso cref="CopyObjectRequest"/>
    internal class SimpleCopyObjectRequest : CopyObjectRequest
    {
        /// <summary>
        /// DN starts empty, not null, and the setter keeps it non-null.
        /// </summary>
        private string _dn = string.Empty;
        private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        public SimpleCopyObjectRequest() : base(new SimpleCopyObjectResponse())
        {
        }

        /// <inheritdoc/>
        public override string DN
        {
            get => _dn;
            set
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(value));

                _dn = value;
            }
        }

        /// <inheritdoc/>
        public override string SourceObjectDN
        {
            // The source DN is not held in a field; it is stored as the control with id "38" in
            // this request's control collection.
            get => Controls.GetString("38");
            set
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(value));

                // Setting the source DN adds a control each time it is set. Whether a repeat
                // replaces or duplicates the earlier one depends on ArsControlCollection.Add.
                Controls.Add(ArsControl.Create("38", value));
            }
        }

        /// <inheritdoc/>
        public override ArsControlCollection Controls => _controls;

        /// <inheritdoc/>
        public override ArsAttributeCollection Attributes => _attributes;

        /// <inheritdoc/>
        public override Request Clone()
        {
            // base.Clone is expected to create a SimpleCopyObjectRequest; any other type makes the
            // cast throw.
            SimpleCopyObjectRequest request = (SimpleCopyObjectRequest)base.Clone();
            request.DN = DN;
            // The source DN is set on the clone as a control, and the control collection is then
            // copied onto it as well. So control "38" reaches the clone twice, once through this
            // setter and once through CopyTo.
            request.SourceObjectDN = SourceObjectDN;
            // Attributes are copied into the clone's own collection as created by base.Clone.
            Attributes.CopyTo(request.Attributes);
            Controls.CopyTo(request.Controls);
            return request;
        }
    }


    /// <summary><para>This is the default concrete implementation of <see cref="CopyObjectResponse"/>.</para>
    /// <para>Not intended for direct use.</para>
    /// </summary>
    /// <seealso cref="CopyObjectResponse"/>
    internal class SimpleCopyObjectResponse : CopyObjectResponse
    {
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        /// <inheritdoc/>
        public override ArsControlCollection Controls => _controls;

        /// <inheritdoc/>
        public override void CopyTo(Response response)
        {
            // The target must be a SimpleCopyObjectResponse or the cast throws
            // InvalidCastException.
            SimpleCopyObjectResponse response2 = (SimpleCopyObjectResponse)response;
            Controls.CopyTo(response2.Controls);
        }
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to create an object
    /// in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    public abstract class CreateObjectRequest : Request
    {
        /// <summary>
        /// The response object passed in is the one GetResponse and Response always return.
        /// </summary>
        private readonly CreateObjectResponse _response;

        /// <summary>
        /// Get a collection of the attributes to set for the new object.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }

        /// <summary>
        /// Initialize a new instance of the CreateObjectRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public CreateObjectRequest(CreateObjectResponse response) : base("CreateObject")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public CreateObjectResponse Response => _response;

        /// <summary>
        /// Creates a new instance of CreateObjectRequest.
        /// </summary>
        public static CreateObjectRequest Create()
        {
            // The cast throws if the factory registered for "CreateObject" returns another type.
            return (CreateObjectRequest)Request.Create("CreateObject");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request 
    /// to create an object in a specified Administration Service instance, which is made by the CreateObjectRequest class.
    /// </summary>
    /// <seealso cref="CreateObjectRequest"/>
    public abstract class CreateObjectResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "CreateObject";
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to delete an object
    /// in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class DeleteObjectRequest : Request
    {
        private readonly DeleteObjectResponse _response;

        /// <summary>
        /// Initialize a new instance of the DeleteObjectRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public DeleteObjectRequest(DeleteObjectResponse response) : base("DeleteObject")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected override Response GetResponse()
        {
            // Unlike the other request types, this override is not sealed, so derived delete
            // requests may return a different response.
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public DeleteObjectResponse Response => _response;

        /// <summary>
        /// Creates a new instance of DeleteObjectRequest.
        /// </summary>
        public static DeleteObjectRequest Create()
        {
            // The cast throws if the factory registered for "DeleteObject" returns another type.
            return (DeleteObjectRequest)Request.Create("DeleteObject");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request 
    /// to delete an object in a specified Administration Service instance, which is made by the DeleteObjectRequest class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class DeleteObjectResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "DeleteObject";
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to deprovision an object
    /// in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class DeprovisionRequest : Request
    {
        private readonly DeprovisionResponse _response;

        /// <summary>
        /// Initialize a new instance of the DeprovisionRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public DeprovisionRequest(DeprovisionResponse response) : base("Deprovision")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected override Response GetResponse()
        {
            // This override is not sealed, so derived deprovision requests may return a different
            // response.
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public DeprovisionResponse Response => _response;

        /// <summary>
        /// Creates a new instance of DeprovisionRequest.
        /// </summary>
        public static DeprovisionRequest Create()
        {
            // The cast throws if the factory registered for "Deprovision" returns another type.
            return (DeprovisionRequest)Request.Create("Deprovision");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request 
    /// to deprovision an object in a specified Administration Service instance, which is made by the DeprovisionRequest class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class DeprovisionResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "Deprovision";
    }


    /// <summary>
    /// This is the default concrete implementation of <see cref="DeprovisionRequest"/>.
    /// </summary>
    /// <remarks>Not intended for direct use.</remarks>
    /// <seealso cref="DeprovisionRequest"/>
    internal class SimpleDeprovisionRequest : DeprovisionRequest
    {
        /// <summary>
        /// The backing fields are hidden from the debugger, so they are inspected through the DN
        /// and Controls properties instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _dn = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        /// <summary>
        /// Initializes a new instance of the SimpleDeprovisionRequest class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public SimpleDeprovisionRequest() : base(new SimpleDeprovisionResponse())
        { }

        /// <summary>
        /// Get or set the distinguished name of the object in the request.
        /// </summary>
        /// <exception cref="ArgumentNullException">the value is null.</exception>
        public override string DN
        {
            get => _dn;
            set
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(value));

                _dn = value;
            }
        }

        /// <summary>
        /// Get a collection of the controls to send to the ActiveRoles Server service for the request.
        /// </summary>
        public override ArsControlCollection Controls => _controls;

        /// <inheritdoc/>
        public override Request Clone()
        {
            // base.Clone is expected to create a SimpleDeprovisionRequest; any other type makes
            // the cast throw.
            var request = (SimpleDeprovisionRequest)base.Clone();
            request.DN = DN;
            // Controls are copied into the clone's own collection instead of being shared, so
            // later changes to one request do not affect the other.
            Controls.CopyTo(request.Controls);
            return request;
        }
    }

    /// <summary>
    /// This is the default concrete implementation of <see cref="DeprovisionResponse"/>.
    /// </summary>
    /// <remarks>Not intended for direct use.</remarks>
    /// <seealso cref="DeprovisionResponse"/>
    internal class SimpleDeprovisionResponse : DeprovisionResponse
    {
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        /// <inheritdoc/>
        public override ArsControlCollection Controls => _controls;

        /// <inheritdoc/>
        public override void CopyTo(Response response)
        {
            // The target must be a SimpleDeprovisionResponse or the cast throws.
            var response2 = (SimpleDeprovisionResponse)response;
            Controls.CopyTo(response2.Controls);
        }
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to get the specified attributes of an object
    /// in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class GetAttributesRequest : Request, IRequestAttributeNames
    {
        /// <summary>
        /// This field is not readonly, unlike the response fields in the other request types, but
        /// it is only assigned in the constructor.
        /// </summary>
        private GetAttributesResponse _response;

        /// <summary>
        /// Get the attribute names of interest.
        /// </summary>
        public abstract ArsAttributeNameCollection AttributeNames { get; }

        /// <summary>
        /// Initialize a new instance of the GetAttributesRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public GetAttributesRequest(GetAttributesResponse response) : base("GetAttributes")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public GetAttributesResponse Response => _response;

        /// <summary>
        /// Sets the flag that indicates whether the request involves any attributes requiring a CVSA.
        /// </summary>
        public virtual void SetCvsaCached(bool isCached)
        {
        }

        /// <summary>
        /// Creates a new instance of GetAttributesRequest.
        /// </summary>
        public static GetAttributesRequest Create()
        {
            // The cast throws if the factory registered for "GetAttributes" returns another type.
            return (GetAttributesRequest)Request.Create("GetAttributes");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service 
    /// from the request to get the specified attributes of an object in a specified Administration Service instance,
    /// which is made by the GetAttributesRequest class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class GetAttributesResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "GetAttributes";

        /// <summary>
        /// Gets a collection of attributes that the ActiveRoles Server service returns for the object.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to get the effective policy information for a specified
    /// object in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class GetEffectivePolicyRequest : CorporateRulesRequest
    {
        private readonly GetEffectivePolicyResponse _response;

        /// <summary>
        /// Get a collection of the attributes of the object in effective policy.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }

        /// <summary>
        /// Get or set the class name of the object in effective policy.
        /// The class name must be the name that is used for identifying the object class in Active Directory,
        /// for example "user".
        /// </summary>
        public abstract string ObjectClass { get; set; }

        /// <summary>
        /// Initialize a new instance of the GetEffectivePolicyRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public GetEffectivePolicyRequest(GetEffectivePolicyResponse response) : base("GetEffectivePolicy")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public GetEffectivePolicyResponse Response => _response;
        /// <summary>
        /// Event handler to format the policy results after they are returned but before they are accessed.
        /// </summary>
        public virtual void FormatResults()
        {
        }

        /// <summary>
        /// Creates a new instance of GetEffectivePolicyRequest.
        /// </summary>
        public static GetEffectivePolicyRequest Create()
        {
            // The cast throws if the factory registered for "GetEffectivePolicy" returns another
            // type.
            return (GetEffectivePolicyRequest)Request.Create("GetEffectivePolicy");
        }
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service
    /// from the request for effective policy information made by the GetEffectivePolicyRequest class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class GetEffectivePolicyResponse : Response
    {
        /// <summary>
        /// Get a collection of policy information which contains the special information about the effective policy.
        /// </summary>
        public abstract ICollection<ArsEffectivePolicyInformation> PolicyInformation { get; }

        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "GetEffectivePolicy";
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to change the current values of the attributes of
    /// an object in a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class ModifyObjectRequest : Request
    {
        private readonly ModifyObjectResponse _response;

        /// <summary>
        /// Get a collection of the attributes to change for the object and the new values of the attributes.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }

        /// <summary>
        /// Get or set the new relative distinguished name of the object. This information is required if the request
        /// updates the RDN attribute. If the request changes other attribute values, this information is
        /// not required.
        /// </summary>
        public abstract string NewRdn { get; set; }

        /// <summary>
        /// Initialize a new instance of the ModifyObjectRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public ModifyObjectRequest(ModifyObjectResponse response) : base("ModifyObject")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public ModifyObjectResponse Response => _response;

        /// <summary>
        /// Creates a new instance of ModifyObjectRequest.
        /// </summary>
        public static ModifyObjectRequest Create()
        {
            // The cast throws if the factory registered for "ModifyObject" returns another type.
            return (ModifyObjectRequest)Request.Create("ModifyObject");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request 
    /// to change the current values of the attributes of an object in a specified Administration Service instance,
    /// which is made by the ModifyObjectRequest class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class ModifyObjectResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "ModifyObject";
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to move an object
    /// to another container within a specified Administration Service instance. To send the request to the service, use the Send
    /// methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class MoveObjectRequest : Request
    {
        private readonly MoveObjectResponse _response;

        /// <summary>
        /// Get or set the distinguished name of a container in the Administration Service hierarchy to move the object to.
        /// </summary>
        public abstract string NewContainerDN { get; set; }

        /// <summary>
        /// Initialize a new instance of the MoveObjectRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public MoveObjectRequest(MoveObjectResponse response) : base("MoveObject")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public MoveObjectResponse Response => _response;

        /// <summary>
        /// Creates a new instance of MoveObjectRequest.
        /// </summary>
        public static MoveObjectRequest Create()
        {
            // The cast throws if the factory registered for "MoveObject" returns another type.
            return (MoveObjectRequest)Request.Create("MoveObject");
        }
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the request 
    /// to move an object to another container within a specified Administration Service instance,
    /// which is made by the MoveObjectRequest class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class MoveObjectResponse : Response
    {
        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "MoveObject";
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to check the effective policy for compliance with the specified object class information.
    /// To send the request to the service, use the Send methods of the Connection class.
    /// </summary>
    /// <seealso cref="ArsAttributeCollection"/>
    public abstract class CheckPolicyComplianceRequest: CorporateRulesRequest
    {
        private readonly CheckPolicyComplianceResponse _response;

        /// <summary>
        /// Get a collection of the attributes of the object in effective policy.
        /// </summary>
        public abstract ArsAttributeCollection Attributes { get; }

        /// <summary>
        /// A string that indicates the type of object to create.
        /// The class name must be the name that is used for identifying the object class in Active Directory,
        /// for example "user".
        /// </summary>
        public abstract string ObjectClass { get; set; }

        /// <summary>
        /// Initialize a new instance of the CheckPolicyComplianceRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public CheckPolicyComplianceRequest(CheckPolicyComplianceResponse response) : base("CheckPolicyCompliance")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public CheckPolicyComplianceResponse Response => _response;

        /// <summary>
        /// Creates a new instance of CheckPolicyComplianceRequest.
        /// </summary>
        public static CheckPolicyComplianceRequest Create()
        {
            // The cast throws if the factory registered for "CheckPolicyCompliance" returns
            // another type.
            return (CheckPolicyComplianceRequest)Request.Create("CheckPolicyCompliance");
        }
    }

    /// <summary>
    /// A concrete implementation of a sort key.
    /// </summary>
    public class SortKey
    {
        private string _attrName;
        private bool _reverseOrder;

        /// <summary>
        /// Initialize a new instance of the SortKey class.
        /// </summary>
        internal SortKey()
        {
        }

        /// <summary>
        /// Initialize a new instance of the SortKey class.
        /// </summary>
        /// <param name="attrName">the attribute name.</param>
        /// <param name="reverseOrder">a boolean value indicates whether to reverse the order.</param>
        public SortKey(string attrName, bool reverseOrder)
        {
            _attrName = attrName;
            _reverseOrder = reverseOrder;
        }

        /// <summary>
        /// Get or set the attribute name.
        /// </summary>
        public string AttributeName
        {
            get => _attrName;
            set => _attrName = value;
        }

        /// <summary>
        /// Get or set a value indicating whether to reverse the sort order.
        /// </summary>
        public bool ReverseOrder
        {
            get => _reverseOrder;
            set => _reverseOrder = value;
        }
    }

    /// <summary>
    /// An abstract class that represents a request to the ActiveRoles Server service to search for objects
    /// in a specified Administration Service instance. To send the request to the service, use the Send
    /// method of the Connection class.
    /// </summary>
    public abstract class SearchRequest : Request, IRequestAttributeNames
    {
        /// <summary>
        /// A search request filter ("(objectClass=*)") that returns all objects.
        /// </summary>
        public const string DefaultFilter = "(objectClass=*)";

        private readonly SearchResponse _response;
        /// <summary>
        /// This static value is shared by all search requests in the process, and the setter keeps
        /// it above zero.
        /// </summary>
        private static int defaultPageSize = 100;

        /// <summary>
        /// Get the attribute names of interest.
        /// </summary>
        public abstract ArsAttributeNameCollection AttributeNames { get; }

        /// <summary>
        /// Get or set a value for the level of the search.
        /// </summary>
        public abstract SearchScope Scope { get; set; }

        /// <summary>
        /// Get or set a string value for the search filter, using the LDAP filter syntax.
        /// For example, the following is a valid filter that returns all user objects: "(objectClass=user)"
        /// </summary>
        public abstract string Filter { get; set; }

        /// <summary>
        /// Get or set the attribute scope query. If the attribute scope query is specified for a particular 
        /// attribute in a search request, then the search service performs a separate query to search the values 
        /// of the specified attribute, and only returns the objects that have at least one attribute value 
        /// that matches the specified attribute scope query.
        /// </summary>
        public abstract string AttributeScopeQuery { get; set; }

        /// <summary>
        /// Set global catalog usage flag.
        /// </summary>
        public abstract bool ForceUseGC { set; }

        /// <summary>
        /// Get or set a flag indicating whether the search returns deleted objects.
        /// </summary>
        public abstract bool ReturnDeletedObjects { get; set; }

        /// <summary>
        /// Set the maximum amount of time (in seconds) that the ActiveRoles Server service must spend processing
        /// a request.
        /// </summary>
        public abstract int SetTimeLimit { set; }

        /// <summary>
        /// Get or set the page size for the search response.
        /// </summary>
        public abstract int PageSize { get; set; }

        /// <summary>
        /// Get or set the sort key to sort the results that the ActiveRoles Server service returns.
        /// </summary>
        public abstract SortKey SortKey { get; set; }

        /// <summary>
        /// Get or set a value indicating a request to provide an ability to search the CVSA attributes, which may be not allowed in a regular search..
        /// </summary>
        public abstract bool IsFilterContainsCVSA { get; set; }


        public abstract List<string> SetFilterAttrNames { set; }

        /// <summary>
        /// Initialize a new instance of the SearchRequest class.
        /// </summary>
        /// <param name="response">the response object.</param>
        public SearchRequest(SearchResponse response) : base("Search")
        {
            _response = response;
        }

        /// <summary>
        /// Get the response.
        /// </summary>
        protected sealed override Response GetResponse()
        {
            return _response;
        }

        /// <summary>
        /// Get the response that the ActiveRoles Server service returns.
        /// </summary>
        public SearchResponse Response => _response;

        /// <summary>
        /// Get or set the default value of the page size for the search response.
        /// </summary>
        /// <exception cref="ArgumentException">the value is less than or equal to zero.</exception>
        public static int DefaultPageSize
        {
            get => defaultPageSize;
            set
            {
                // Zero and negative page sizes are rejected. The exception carries the name
                // "value" as its message, not as its parameter name.
                if (value <= 0)
                    throw new ArgumentException(nameof(value));
                defaultPageSize = value;
            }

        }

        /// <summary>
        /// Creates a new instance of SearchRequest.
        /// </summary>
        public static SearchRequest Create()
        {
            // The cast throws if the factory registered for "Search" returns another type.
            return (SearchRequest)Request.Create("Search");
        }

        /// <summary>
        /// Sets the flag that indicates whether the request involves any attributes requiring a CVSA.
        /// </summary>
        public virtual void SetCvsaCached(bool isCached) 
        {
        }

        /// <summary>
        /// Sets the attributes requiring a CVSA.
        /// </summary>
        /// <param name="attributeNames"></param>
        public virtual void SetCvsaNames(IEnumerable<string> attributeNames)
        {
        }

        public abstract void TryOldParser();
    }

    /// <summary>
    /// An abstract class that indicates the type of response returned by the ActiveRoles Server service from the search request 
    /// made by the SearchRequest class.
    /// </summary>
    public abstract class SearchResponse : Response, IEnumerable<SearchResult>
    {
        /// <summary>
        /// Returns an empty enumerator of search response objects from the LDAP server.
        /// </summary>
        public static IEnumerator<SearchResult> CreateEmptyResults()
        {
            // An iterator method returns a new, already-finished enumerator on each call, so every
            // response starts with its own empty result set.
            yield break;
        }

        /// <summary>
        /// Results start as an empty enumerator rather than null, so enumerating a fresh response
        /// yields nothing.
        /// </summary>
        private IEnumerator<SearchResult> _results = CreateEmptyResults();

        /// <summary>
        /// Returns a string representation of the request.
        /// </summary>
        public override string RequestType => "Search";

        /// <summary>
        /// Get or set a value that contains an enumerator object of the SearchResult objects to iterate over.
        /// </summary>
        public IEnumerator<SearchResult> Results
        {
            get => _results;
            set
            {
                // Null is rejected so that enumeration always has an enumerator to wrap. Only
                // Dispose sets the field to null.
                if (value is null)
                    throw new ArgumentNullException(nameof(value));

                _results = value;
            }
        }

        /// <summary>
        /// Get a custom iterator that allows to iterate over the search results multiple times.
        /// </summary>
        /// <returns>The iterator over the search results.</returns>
        IEnumerator<SearchResult> IEnumerable<SearchResult>.GetEnumerator() => new NoDisposeEnumeratorWrapper<SearchResult>(_results);

        /// <summary>
        /// Get a custom iterator that allows to iterate over the search results multiple times.
        /// </summary>
        /// <returns>The iterator over the search results.</returns>
        IEnumerator IEnumerable.GetEnumerator() => new NoDisposeEnumeratorWrapper<SearchResult>(_results);

        /// <summary>
        /// Disposing the response disposes the results enumerator. Enumerator wrappers handed out
        /// earlier use the same enumerator, so they should not be used after this.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _results != null)
            {
                _results.Dispose();
                // The field is cleared so that a second Dispose call does not dispose the
                // enumerator again.
                _results = null;
            }

            base.Dispose(disposing);
        }

    }

    /// <summary>
    /// This contains string constants for the request.
    /// </summary>
    public static class CommonRequestTypes
    {
        /// <summary>
        /// Request type for check policy compliance.
        /// </summary>
        public const string CheckPolicyCompliance = "CheckPolicyCompliance";

        /// <summary>
        /// Request type for copying an object.
        /// </summary>
        public const string CopyObject = "CopyObject";

        /// <summary>
        /// Request type for creating an object.
        /// </summary>
        public const string CreateObject = "CreateObject";

        /// <summary>
        /// Request type for deleting an object.
        /// </summary>
        public const string DeleteObject = "DeleteObject";

        /// <summary>
        /// Request type for restoring a deleted object.
        /// </summary>
        public const string UnDeleteObject = "UnDeleteObject";

        /// <summary>
        /// Request type for deprovisioning a managed object.
        /// </summary>
        public const string Deprovision = "Deprovision";

        /// <summary>
        /// Request type for undoing deprovisioning a managed object.
        /// </summary>
        public const string UndoDeprovision = "UndoDeprovision";

        /// <summary>
        /// Request type for getting attributes of an object.
        /// </summary>
        public const string GetAttributes = "GetAttributes";

        /// <summary>
        /// Request type for getting effective policy information.
        /// </summary>
        public const string GetEffectivePolicy = "GetEffectivePolicy";

        /// <summary>
        /// Request type for lookup messages.
        /// </summary>
        public const string Lookup = "Lookup";

        /// <summary>
        /// Request type for modifying an object.
        /// </summary>
        public const string ModifyObject = "ModifyObject";

        /// <summary>
        /// Request type for moving an object.
        /// </summary>
        public const string MoveObject = "MoveObject";

        /// <summary>
        /// Request type for renaming an object.
        /// </summary>
        public const string RenameObject = "RenameObject";

        /// <summary>
        /// Request type for running a scheduled workflow.
        /// </summary>
        public const string RunScheduledWorkflow = "RunScheduledWorkflow";

        /// <summary>
        /// Request type for search.
        /// </summary>
        public const string Search = "Search";

        /// <summary>
        /// Determines whether a request type is "modification"
        /// (CreateObject, ModifyObject, DeleteObject, CopyObject, MoveObject, RenameObject, Deprovision, UndoDeprovision, UnDeleteObject, RunScheduledWorkflow) 
        /// or "not modification" (all other request types)
        /// </summary>
        public static bool IsModification(string type)
        {
            // GetAttributes and Lookup are ruled out explicitly, and any type not in the list
            // below also counts as not a modification. That includes null, Search,
            // GetEffectivePolicy and CheckPolicyCompliance.
            if (type == GetAttributes || type == Lookup)
                return false;
            return type == CreateObject ||
                type == ModifyObject ||
                type == DeleteObject ||
                type == CopyObject ||
                type == MoveObject ||
                type == RenameObject ||
                type == Deprovision ||
                type == UndoDeprovision ||
                type == UnDeleteObject ||
                type == RunScheduledWorkflow;
        }

        /// <summary>
        /// Determines whether a request type is not a "modification".
        /// </summary>
        public static bool IsNotModification(string type) => !IsModification(type);

        /// <summary>
        /// Gets the string equivalent of a request type.
        /// </summary>
        /// <param name="requestType"></param>
        /// <returns>Returns empty string if the request type is unfamiliar.</returns>
        public static string GetActionString(string requestType)
        {
            // The comparison is ordinal and case-sensitive, so "deleteobject" falls through to the
            // empty string.
            switch (requestType)
            {
                case DeleteObject:
                    return "Delete";
                case MoveObject:
                    return "Move";
                case RenameObject:
                    return "Rename";
                case CreateObject:
                    return "Create";
                case CopyObject:
                    return "Copy";
                case ModifyObject:
                    // A modify request maps to "SetInfo" rather than "Modify".
                    return "SetInfo";
                case Search:
                    return "Search";
                case GetAttributes:
                    return "Get";
                case GetEffectivePolicy:
                    return "EffectivePolicy";
                case CheckPolicyCompliance:
                    return "CheckAttributes";
                case Deprovision:
                    return "Deprovision";
                case UndoDeprovision:
                    return "UndoDeprovision";
                case UnDeleteObject:
                    return "UnDelete";
                case RunScheduledWorkflow:
                    // RunScheduledWorkflow is the only type returned under its own request-type
                    // name.
                    return RunScheduledWorkflow;
                default:
                    // Lookup, and any type not listed, maps to an empty string.
                    return String.Empty;
            }
        }
    }
}
