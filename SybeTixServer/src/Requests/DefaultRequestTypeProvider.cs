/*
 * Translates between in-memory Request objects and the XML object classes of
 * SybeTixServer.XmlObjects, in both directions and for both a request and its response. The four
 * instance Convert methods read Request.RequestType, cast the argument to the matching Request
 * subclass and pass it to a public static per-type method. Those methods copy scalar fields
 * directly and hand collections to RequestSerializationHelpers and errors to
 * ArsExceptionSerializer. Inbound, a caller typically gets an empty object from CreateRequest and
 * fills it with ConvertXmlObjectToRequest; outbound, ConvertRequestToXmlObject or
 * ConvertResponseToXmlObject reads a populated request. The class keeps no per-call state, and one
 * shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;

using SybeTixServer.XmlObjects;
namespace SybeTixServer.Requests
{
    /// <summary>
    /// Provides the default implementation for methods defined in <see cref="IRequestTypeProvider"/>.
    /// </summary>
    /// <remarks>
    /// <para><see cref="Request"/> objects of all known subclasses are supported by default.</para>
    /// <para><see cref="XmlObjects"/> objects corresponding to built-in Request types are supported by default.</para>
    /// </remarks>
    public class DefaultRequestTypeProvider : IRequestTypeProvider
    {
        /// <summary>
        /// Protected, so outside code uses the shared Instance while a subclass can still be
        /// constructed to extend the provider.
        /// </summary>
        protected DefaultRequestTypeProvider()
        {
        }

        /// <summary>
        /// Returns the single object held in the static readonly _instance, so every caller shares
        /// it; sharing works because the class has no mutable fields.
        /// </summary>
        public static IRequestTypeProvider Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Maps a request type name to a new, empty Request object, so callers can populate their
        /// copy without affecting anyone else's. Matching is an exact, case-sensitive string
        /// comparison, so "copyobject" is not recognized.
        /// </summary>
        public Request CreateRequest(string requestType)
        {
            switch (requestType)
            {
                case "CheckPolicyCompliance":
                    return new SimpleCheckPolicyComplianceRequest();
                case "CopyObject":
                    return new SimpleCopyObjectRequest();
                case "CreateObject":
                    return new SimpleCreateObjectRequest();
                case "DeleteObject":
                    return new SimpleDeleteObjectRequest();
                case "Deprovision":
                    return new SimpleDeprovisionRequest();
                case "UndoDeprovision":
                    return new SimpleUndoDeprovisionRequest();
                case "GetAttributes":
                    return new SimpleGetAttributesRequest();
                case "GetEffectivePolicy":
                    return new SimpleGetEffectivePolicyRequest();
                case "Lookup":
                    return new LookupRequest();
                // Both names yield a SimpleModifyObjectRequest, so a rename travels as a modify
                // request; ConvertXmlObjectToModifyRequest later tells the two apart by the XML
                // object's class.
                case "ModifyObject":
                case "RenameObject":
                    return new SimpleModifyObjectRequest();
                case "MoveObject":
                    return new SimpleMoveObjectRequest();
                case "Search":
                    return new SimpleSearchRequest();
                // Any name without a case ends here, including a null requestType, because a
                // switch on a null string falls to default; keep this switch and
                // SupportedRequestTypes listing the same names.
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds the XML object for an outgoing request. Each cast assumes RequestType agrees with
        /// the object's actual class; if it does not, the cast throws InvalidCastException. A null
        /// request throws as soon as RequestType is read. A type with no case, such as Lookup,
        /// reaches the throw below.
        /// </summary>
        public object ConvertRequestToXmlObject(Request request)
        {
            switch (request.RequestType)
            {
                case "CopyObject":
                    return ConvertCopyRequestToXmlObject((CopyObjectRequest)request);
                case "CreateObject":
                    return ConvertCreateRequestToXmlObject((CreateObjectRequest)request);
                case "DeleteObject":
                    return ConvertDeleteRequestToXmlObject((DeleteObjectRequest)request);
                case "Deprovision":
                    return ConvertDeprovisionRequestToXmlObject((DeprovisionRequest)request);
                case "UndoDeprovision":
                    return ConvertUndoDeprovisionRequestToXmlObject((UndoDeprovisionRequest)request);
                case "ModifyObject":
                    return ConvertModifyRequestToXmlObject((ModifyObjectRequest)request);
                case "MoveObject":
                    return ConvertMoveRequestToXmlObject((MoveObjectRequest)request);
                case "GetAttributes":
                    return ConvertGetRequestToXmlObject((GetAttributesRequest)request);
                case "Search":
                    return ConvertSearchRequestToXmlObject((SearchRequest)request);
                case "CheckPolicyCompliance":
                    return ConvertCheckPolicyComplianceRequestToXmlObject((CheckPolicyComplianceRequest)request);
                case "GetEffectivePolicy":
                    return ConvertGetEffectivePolicyRequestToXmlObject((GetEffectivePolicyRequest)request);
            }

            // The switch statement must include all built-in Request types, for which
            // an appropriate Convert method is defined.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds the XML object describing the outcome stored in request.Response, using the same
        /// dispatch and cast rules as ConvertRequestToXmlObject. The request must already carry a
        /// Response, since every per-type method here reads it.
        /// </summary>
        public object ConvertResponseToXmlObject(Request request)
        {
            switch (request.RequestType)
            {
                case "CopyObject":
                    return ConvertCopyResponseToXmlObject((CopyObjectRequest)request);
                case "CreateObject":
                    return ConvertCreateResponseToXmlObject((CreateObjectRequest)request);
                case "DeleteObject":
                    return ConvertDeleteResponseToXmlObject((DeleteObjectRequest)request);
                case "Deprovision":
                    return ConvertDeprovisionResponseToXmlObject((DeprovisionRequest)request);
                case "UndoDeprovision":
                    return ConvertUndoDeprovisionResponseToXmlObject((UndoDeprovisionRequest)request);
                case "ModifyObject":
                    return ConvertModifyResponseToXmlObject((ModifyObjectRequest)request);
                case "MoveObject":
                    return ConvertMoveResponseToXmlObject((MoveObjectRequest)request);
                case "GetAttributes":
                    return ConvertGetResponseToXmlObject((GetAttributesRequest)request);
                case "CheckPolicyCompliance":
                    return ConvertCheckPolicyComplianceResponseToXmlObject((CheckPolicyComplianceRequest)request);
                case "GetEffectivePolicy":
                    return ConvertGetEffectivePolicyResponseToXmlObject((GetEffectivePolicyRequest)request);
                case "Search":
                    return ConvertSearchResponseToXmlObject((SearchRequest)request);
            }

            // The switch statement must include all built-in Request types, for which
            // an appropriate Convert method is defined.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills an existing destination, usually one made by CreateRequest, from a deserialized
        /// XML request object. The destination's RequestType picks the converter, and that
        /// converter checks that xmlObject has the expected XML class, throwing
        /// InvalidOperationException otherwise. Only ten types have cases, so Search and Lookup
        /// destinations reach the default throw.
        /// </summary>
        public void ConvertXmlObjectToRequest(object xmlObject, Request destination)
        {
            switch (destination.RequestType)
            {
                case "CopyObject":
                    ConvertXmlObjectToCopyRequest(xmlObject, (CopyObjectRequest)destination);
                    break;
                case "CreateObject":
                    ConvertXmlObjectToCreateRequest(xmlObject, (CreateObjectRequest)destination);
                    break;
                case "DeleteObject":
                    ConvertXmlObjectToDeleteRequest(xmlObject, (DeleteObjectRequest)destination);
                    break;
                case "Deprovision":
                    ConvertXmlObjectToDeprovisionRequest(xmlObject, (DeprovisionRequest)destination);
                    break;
                case "UndoDeprovision":
                    ConvertXmlObjectToUndoDeprovisionRequest(xmlObject, (UndoDeprovisionRequest)destination);
                    break;
                case "GetAttributes":
                    ConvertXmlObjectToGetRequest(xmlObject, (GetAttributesRequest)destination);
                    break;
                case "ModifyObject":
                    ConvertXmlObjectToModifyRequest(xmlObject, (ModifyObjectRequest)destination);
                    break;
                case "MoveObject":
                    ConvertXmlObjectToMoveRequest(xmlObject, (MoveObjectRequest)destination);
                    break;
                case "CheckPolicyCompliance":
                    ConvertXmlObjectToCheckPolicyComplianceRequest(xmlObject, (CheckPolicyComplianceRequest)destination);
                    break;
                case "GetEffectivePolicy":
                    ConvertXmlObjectToGetEffectivePolicyRequest(xmlObject, (GetEffectivePolicyRequest)destination);
                    break;
                default:
                    // The switch statement must include all built-in Request types, for which
                    // an appropriate Convert method is defined.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Response-side counterpart of ConvertXmlObjectToRequest: writes the XML response object's
        /// contents into destination.Response, so that Response must already exist. It covers the
        /// same ten types, so Search and Lookup destinations also throw here.
        /// </summary>
        public void ConvertXmlObjectToResponse(object xmlObject, Request destination)
        {
            switch (destination.RequestType)
            {
                case "CopyObject":
                    ConvertXmlObjectToCopyResponse(xmlObject, (CopyObjectRequest)destination);
                    break;
                case "CreateObject":
                    ConvertXmlObjectToCreateResponse(xmlObject, (CreateObjectRequest)destination);
                    break;
                case "DeleteObject":
                    ConvertXmlObjectToDeleteResponse(xmlObject, (DeleteObjectRequest)destination);
                    break;
                case "Deprovision":
                    ConvertXmlObjectToDeprovisionResponse(xmlObject, (DeprovisionRequest)destination);
                    break;
                case "UndoDeprovision":
                    ConvertXmlObjectToUndoDeprovisionResponse(xmlObject, (UndoDeprovisionRequest)destination);
                    break;
                case "GetAttributes":
                    ConvertXmlObjectToGetResponse(xmlObject, (GetAttributesRequest)destination);
                    break;
                // This case accepts both XmlModifyObjectResponse and XmlRenameObjectResponse,
                // matching the way CreateRequest maps RenameObject onto a modify request.
                case "ModifyObject":
                    ConvertXmlObjectToModifyResponse(xmlObject, (ModifyObjectRequest)destination);
                    break;
                case "MoveObject":
                    ConvertXmlObjectToMoveResponse(xmlObject, (MoveObjectRequest)destination);
                    break;
                case "CheckPolicyCompliance":
                    ConvertXmlObjectToCheckPolicyComplianceResponse(xmlObject, (CheckPolicyComplianceRequest)destination);
                    break;
                case "GetEffectivePolicy":
                    ConvertXmlObjectToGetEffectivePolicyResponse(xmlObject, (GetEffectivePolicyRequest)destination);
                    break;
                default:
                    // The switch statement must include all built-in Request types, for which
                    // an appropriate Convert method is defined.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Lists the 13 names CreateRequest accepts, one for each of its case labels; RenameObject
        /// is listed separately even though it yields a modify request.
        /// </summary>
        public IList<string> SupportedRequestTypes
        {
            get
            {
                // A new array is allocated on every read, so one caller cannot change the list
                // another sees. Exposed as IList, the array is fixed-size: Add or Remove throws
                // NotSupportedException, and assigning an element changes only that copy.
                return new string[] {
                    "CheckPolicyCompliance",
                    "CopyObject",
                    "CreateObject",
                    "DeleteObject",
                    "Deprovision",
                    "UndoDeprovision",
                    "GetAttributes",
                    "GetEffectivePolicy",
                    "Lookup",
                    "ModifyObject",
                    "MoveObject",
                    "RenameObject",
                    "Search"
                };
            }
        }

        /// <summary>
        /// Lists the XML object classes this provider produces and consumes, allocated anew on
        /// every read like SupportedRequestTypes.
        /// </summary>
        public IList<Type> SupportedXmlRequestTypes
        {
            get
            {
                // 22 entries: a request and response pair for each of ten operations, rename
                // included, plus single entries for CheckPolicyCompliance and GetEffectivePolicy,
                // whose converters use that one class in both directions.
                return new Type[] {
                    typeof(XmlCopyObjectRequest),
                    typeof(XmlCopyObjectResponse),
                    typeof(XmlCreateObjectRequest),
                    typeof(XmlCreateObjectResponse),
                    typeof(XmlDeleteObjectRequest),
                    typeof(XmlDeleteObjectResponse),
                    typeof(XmlDeprovisionRequest),
                    typeof(XmlDeprovisionResponse),
                    typeof(XmlUndoDeprovisionRequest),
                    typeof(XmlUndoDeprovisionResponse),
                    typeof(XmlModifyObjectRequest),
                    typeof(XmlModifyObjectResponse),
                    typeof(XmlMoveObjectRequest),
                    typeof(XmlMoveObjectResponse),
                    typeof(XmlRenameObjectRequest),
                    typeof(XmlRenameObjectResponse),
                    typeof(XmlGetAttributesRequest),
                    typeof(XmlGetAttributesResponse),
                    typeof(XmlSearchRequest),
                    typeof(XmlSearchResponse),
                    typeof(XmlCheckPolicyComplianceRequest),
                    typeof(XmlGetEffectivePolicyRequest)
                };
            }
        }

        /// <summary>
        /// Copies DN and SourceObjectDN as they are, with no null substitution on this side, then
        /// converts the control and attribute collections.
        /// </summary>
        public static object ConvertCopyRequestToXmlObject(CopyObjectRequest request)
        {
            var xmlObject = new XmlCopyObjectRequest();
            xmlObject.DN = request.DN;
            xmlObject.SourceObjectDN = request.SourceObjectDN;
            // Each helper receives the request itself alongside the collection; every converter
            // below passes the same pair.
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Attributes);
            return xmlObject;
        }

        /// <summary>
        /// Same shape as the copy converter without SourceObjectDN: DN, controls and attributes.
        /// </summary>
        public static object ConvertCreateRequestToXmlObject(CreateObjectRequest request)
        {
            var xmlObject = new XmlCreateObjectRequest();
            xmlObject.DN = request.DN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Attributes);
            return xmlObject;
        }

        /// <summary>
        /// Only DN and controls are copied; no attribute collection is written for a delete.
        /// </summary>
        public static object ConvertDeleteRequestToXmlObject(DeleteObjectRequest request)
        {
            var xmlObject = new XmlDeleteObjectRequest();
            xmlObject.DN = request.DN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            return xmlObject;
        }

        /// <summary>
        /// As with delete, only DN and controls are copied.
        /// </summary>
        public static object ConvertDeprovisionRequestToXmlObject(DeprovisionRequest request)
        {
            var xmlObject = new XmlDeprovisionRequest();
            xmlObject.DN = request.DN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            return xmlObject;
        }

        /// <summary>
        /// Unlike Deprovision, the undo form also copies the attribute collection.
        /// </summary>
        public static object ConvertUndoDeprovisionRequestToXmlObject(UndoDeprovisionRequest request)
        {
            var xmlObject = new XmlUndoDeprovisionRequest();
            xmlObject.DN = request.DN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Attributes);
            return xmlObject;
        }

        /// <summary>
        /// Copies DN, controls and the attribute collection into an XmlModifyObjectRequest.
        /// </summary>
        public static object ConvertModifyRequestToXmlObject(ModifyObjectRequest request)
        {
            var xmlObject = new XmlModifyObjectRequest();
            xmlObject.DN = request.DN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Attributes);
            return xmlObject;
        }

        /// <summary>
        /// Sends the names of the attributes to read, not attribute values, so the name-only helper
        /// is used and takes no request argument.
        /// </summary>
        public static object ConvertGetRequestToXmlObject(GetAttributesRequest request)
        {
            var xmlObject = new XmlGetAttributesRequest();
            xmlObject.DN = request.DN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.AttributeNames = RequestSerializationHelpers.ConvertArsAttributeNameCollectionToXmlObjectArray(request.AttributeNames);
            return xmlObject;
        }

        /// <summary>
        /// Search carries its query as plain fields: the base DN, filter string, scope and page
        /// size are copied unchanged before the collections are converted.
        /// </summary>
        public static object ConvertSearchRequestToXmlObject(SearchRequest request)
        {
            var xmlObject = new XmlSearchRequest();

            xmlObject.DN = request.DN;
            xmlObject.Filter = request.Filter;
            xmlObject.Scope = request.Scope;
            xmlObject.PageSize = request.PageSize;

            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.AttributeNames = RequestSerializationHelpers.ConvertArsAttributeNameCollectionToXmlObjectArray(request.AttributeNames);
            return xmlObject;
        }

        /// <summary>
        /// A move names its target container in NewContainerDN; no attributes are copied.
        /// </summary>
        public static object ConvertMoveRequestToXmlObject(MoveObjectRequest request)
        {
            var xmlObject = new XmlMoveObjectRequest();
            xmlObject.DN = request.DN;
            xmlObject.NewContainerDN = request.NewContainerDN;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            return xmlObject;
        }

        /// <summary>
        /// Besides DN, ObjectClass, controls and attributes, this fills ComplianceInfo from
        /// request.Response.PolicyInformation. request.Response must therefore be non-null even
        /// when only the request is being serialized.
        /// </summary>
        public static object ConvertCheckPolicyComplianceRequestToXmlObject(CheckPolicyComplianceRequest request)
        {
            var xmlObject = new XmlCheckPolicyComplianceRequest();
            xmlObject.DN = request.DN;
            xmlObject.ObjectClass = request.ObjectClass;
            xmlObject.ComplianceInfo = RequestSerializationHelpers.ConvertArsPolicyInformationCollectionToXmlObjectArray(request, request.Response.PolicyInformation);
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Attributes);
            return xmlObject;
        }

        /// <summary>
        /// Copies the same fields as the compliance converter, and also reads
        /// request.Response.PolicyInformation into EffectivePolicyInformation, so a Response must
        /// exist here too.
        /// </summary>
        public static object ConvertGetEffectivePolicyRequestToXmlObject(GetEffectivePolicyRequest request)
        {
            var xmlObject = new XmlGetEffectivePolicyRequest();
            xmlObject.DN = request.DN;
            xmlObject.ObjectClass = request.ObjectClass;
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Attributes);
            xmlObject.EffectivePolicyInformation = RequestSerializationHelpers.ConvertArsEffectivePolicyInformationCollectionToXmlObjectArray(request, request.Response.PolicyInformation);
            return xmlObject;
        }

        /// <summary>
        /// Only the response controls are copied into the XmlSearchResponse.
        /// </summary>
        public static object ConvertSearchResponseToXmlObject(SearchRequest request)
        {
            var xmlObject = new XmlSearchResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            return xmlObject;
        }

        /// <summary>
        /// Write-operation response converters share one pattern: convert the controls from
        /// request.Response, then pass Response.Error to
        /// ArsExceptionSerializer.ExceptionToXmlError. Error is passed without a check, so that
        /// method's handling of an unset Error decides what is written.
        /// </summary>
        public static object ConvertCopyResponseToXmlObject(CopyObjectRequest request)
        {
            var xmlObject = new XmlCopyObjectResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        /// <summary>
        /// Same controls-then-error pattern, into XmlCreateObjectResponse.
        /// </summary>
        public static object ConvertCreateResponseToXmlObject(CreateObjectRequest request)
        {
            var xmlObject = new XmlCreateObjectResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        /// <summary>
        /// Same controls-then-error pattern, into XmlDeleteObjectResponse.
        /// </summary>
        public static object ConvertDeleteResponseToXmlObject(DeleteObjectRequest request)
        {
            var xmlObject = new XmlDeleteObjectResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        /// <summary>
        /// Same controls-then-error pattern, into XmlDeprovisionResponse.
        /// </summary>
        public static object ConvertDeprovisionResponseToXmlObject(DeprovisionRequest request)
        {
            var xmlObject = new XmlDeprovisionResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        /// <summary>
        /// Same controls-then-error pattern, into XmlUndoDeprovisionResponse.
        /// </summary>
        public static object ConvertUndoDeprovisionResponseToXmlObject(UndoDeprovisionRequest request)
        {
            var xmlObject = new XmlUndoDeprovisionResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        /// <summary>
        /// Same controls-then-error pattern, into XmlModifyObjectResponse. Rename requests also
        /// come through here, since they are modify requests.
        /// </summary>
        public static object ConvertModifyResponseToXmlObject(ModifyObjectRequest request)
        {
            var xmlObject = new XmlModifyObjectResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        /// <summary>
        /// A get returns data, so besides the controls this converts the attributes held in
        /// request.Response.Attributes; no error is written.
        /// </summary>
        public static object ConvertGetResponseToXmlObject(GetAttributesRequest request)
        {
            var xmlObject = new XmlGetAttributesResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request, request.Response.Attributes);
            return xmlObject;
        }

        /// <summary>
        /// Same controls-then-error pattern, into XmlMoveObjectResponse.
        /// </summary>
        public static object ConvertMoveResponseToXmlObject(MoveObjectRequest request)
        {
            var xmlObject = new XmlMoveObjectResponse();
            xmlObject.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request, request.Response.Controls);
            xmlObject.Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error);
            return xmlObject;
        }

        public static object ConvertCheckPolicyComplianceResponseToXmlObject(CheckPolicyComplianceRequest request)
        {
            // The response travels in the request class with only ComplianceInfo set;
            // ConvertXmlObjectToCheckPolicyComplianceResponse expects this same class back.
            var xmlObject = new XmlCheckPolicyComplianceRequest();
            xmlObject.ComplianceInfo = RequestSerializationHelpers.ConvertArsPolicyInformationCollectionToXmlObjectArray(request, request.Response.PolicyInformation);
            return xmlObject;
        }

        /// <summary>
        /// As with policy compliance, the response reuses XmlGetEffectivePolicyRequest and sets
        /// only EffectivePolicyInformation, which ConvertXmlObjectToGetEffectivePolicyResponse
        /// reads back.
        /// </summary>
        public static object ConvertGetEffectivePolicyResponseToXmlObject(GetEffectivePolicyRequest request)
        {
            var xmlObject = new XmlGetEffectivePolicyRequest();
            xmlObject.EffectivePolicyInformation = RequestSerializationHelpers.ConvertArsEffectivePolicyInformationCollectionToXmlObjectArray(request, request.Response.PolicyInformation);
            return xmlObject;
        }

        /// <summary>
        /// Fills destination from an XmlCopyObjectRequest. The as-cast gives null both for a null
        /// source and for any other class, so both cases throw InvalidOperationException before
        /// destination is touched.
        /// </summary>
        public static void ConvertXmlObjectToCopyRequest(object source, CopyObjectRequest destination)
        {
            var xmlObject = source as XmlCopyObjectRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            // A null DN or SourceObjectDN on the XML object is stored as String.Empty, so later
            // code can read these strings without a null check.
            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            destination.SourceObjectDN = xmlObject.SourceObjectDN == null ? String.Empty : xmlObject.SourceObjectDN;
            // The helpers fill the destination's existing Attributes and Controls collections in
            // place rather than replacing them; the request goes along as the third argument.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Attributes, destination);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Same as the copy converter without SourceObjectDN: type check, DN with null stored as
        /// String.Empty, then attributes and controls.
        /// </summary>
        public static void ConvertXmlObjectToCreateRequest(object source, CreateObjectRequest destination)
        {
            var xmlObject = source as XmlCreateObjectRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Attributes, destination);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Type check, then DN and controls only.
        /// </summary>
        public static void ConvertXmlObjectToDeleteRequest(object source, DeleteObjectRequest destination)
        {
            var xmlObject = source as XmlDeleteObjectRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Type check, then DN and controls only, like delete.
        /// </summary>
        public static void ConvertXmlObjectToDeprovisionRequest(object source, DeprovisionRequest destination)
        {
            var xmlObject = source as XmlDeprovisionRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Type check, DN, then attributes and controls.
        /// </summary>
        public static void ConvertXmlObjectToUndoDeprovisionRequest(object source, UndoDeprovisionRequest destination)
        {
            var xmlObject = source as XmlUndoDeprovisionRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Attributes, destination);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Type check, DN, controls, then the attribute names to read.
        /// </summary>
        public static void ConvertXmlObjectToGetRequest(object source, GetAttributesRequest destination)
        {
            var xmlObject = source as XmlGetAttributesRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
            // Only names are converted here, so this helper takes no request argument.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeNameCollection(xmlObject.AttributeNames, destination.AttributeNames);
        }

        /// <summary>
        /// Accepts either XML class because CreateRequest maps both ModifyObject and RenameObject
        /// to a modify request; any other source, including null, throws InvalidOperationException.
        /// </summary>
        public static void ConvertXmlObjectToModifyRequest(object source, ModifyObjectRequest destination)
        {
            // An is-test is false for null, so a null source falls through to the final else.
            if (source is XmlModifyObjectRequest)
            {
                var xmlObject = source as XmlModifyObjectRequest;
                destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Attributes, destination);
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
            }
            else if (source is XmlRenameObjectRequest)
            {
                // A rename fills NewRdn, storing null as String.Empty, and the controls, but
                // leaves destination.Attributes untouched.
                var xmlObject = source as XmlRenameObjectRequest;
                destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
                destination.NewRdn = xmlObject.NewRdn == null ? String.Empty : xmlObject.NewRdn;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Type check, then DN and NewContainerDN, each with null stored as String.Empty, then
        /// controls.
        /// </summary>
        public static void ConvertXmlObjectToMoveRequest(object source, MoveObjectRequest destination)
        {
            var xmlObject = source as XmlMoveObjectRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            destination.NewContainerDN = xmlObject.NewContainerDN == null ? String.Empty : xmlObject.NewContainerDN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Type check, then DN with null stored as String.Empty, ObjectClass, attributes and
        /// controls.
        /// </summary>
        public static void ConvertXmlObjectToCheckPolicyComplianceRequest(object source, CheckPolicyComplianceRequest destination)
        {
            var xmlObject = source as XmlCheckPolicyComplianceRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            // ObjectClass is copied as is, so a null value stays null, unlike DN.
            destination.ObjectClass = xmlObject.ObjectClass;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Attributes, destination);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Same steps as the compliance converter, reading from XmlGetEffectivePolicyRequest;
        /// ObjectClass again keeps null.
        /// </summary>
        public static void ConvertXmlObjectToGetEffectivePolicyRequest(object source, GetEffectivePolicyRequest destination)
        {
            var xmlObject = source as XmlGetEffectivePolicyRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            destination.DN = xmlObject.DN == null ? String.Empty : xmlObject.DN;
            destination.ObjectClass = xmlObject.ObjectClass;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Attributes, destination);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Controls, destination);
        }

        /// <summary>
        /// Fills destination.Response from an XmlCopyObjectResponse; a null or differently typed
        /// source throws InvalidOperationException. destination.Response must already exist,
        /// because its Controls collection is filled in place.
        /// </summary>
        public static void ConvertXmlObjectToCopyResponse(object source, CopyObjectRequest destination)
        {
            var xmlObject = source as XmlCopyObjectResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            // The XML error is turned back into an exception object and stored, whether or not the
            // XML object carried one; what an absent error becomes is up to
            // ArsExceptionSerializer.XmlErrorToException.
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
        }

        /// <summary>
        /// Same type check, controls and error steps, from XmlCreateObjectResponse.
        /// </summary>
        public static void ConvertXmlObjectToCreateResponse(object source, CreateObjectRequest destination)
        {
            var xmlObject = source as XmlCreateObjectResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
        }

        /// <summary>
        /// Same steps, from XmlDeleteObjectResponse.
        /// </summary>
        public static void ConvertXmlObjectToDeleteResponse(object source, DeleteObjectRequest destination)
        {
            var xmlObject = source as XmlDeleteObjectResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
        }

        /// <summary>
        /// Same steps, from XmlDeprovisionResponse.
        /// </summary>
        public static void ConvertXmlObjectToDeprovisionResponse(object source, DeprovisionRequest destination)
        {
            var xmlObject = source as XmlDeprovisionResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
        }

        /// <summary>
        /// Same steps, from XmlUndoDeprovisionResponse.
        /// </summary>
        public static void ConvertXmlObjectToUndoDeprovisionResponse(object source, UndoDeprovisionRequest destination)
        {
            var xmlObject = source as XmlUndoDeprovisionResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
        }

        /// <summary>
        /// Fills the controls and then the returned attributes into destination.Response; no error
        /// field is read for a get.
        /// </summary>
        public static void ConvertXmlObjectToGetResponse(object source, GetAttributesRequest destination)
        {
            var xmlObject = source as XmlGetAttributesResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(xmlObject.Attributes, destination.Response.Attributes, destination);
        }

        /// <summary>
        /// As on the request side, either a modify or a rename response is accepted, and both set
        /// the same controls and error on destination.Response; null or any other class throws.
        /// </summary>
        public static void ConvertXmlObjectToModifyResponse(object source, ModifyObjectRequest destination)
        {
            if (source is XmlModifyObjectResponse)
            {
                var xmlObject = source as XmlModifyObjectResponse;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
                destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
            }
            else if (source is XmlRenameObjectResponse)
            {
                var xmlObject = source as XmlRenameObjectResponse;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
                destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        public static void ConvertXmlObjectToMoveResponse(object source, MoveObjectRequest destination)
        {
            var xmlObject = source as XmlMoveObjectResponse;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(xmlObject.Controls, destination.Response.Controls, destination);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(xmlObject.Error);
        }

        /// <summary>
        /// Expects the XmlCheckPolicyComplianceRequest class that
        /// ConvertCheckPolicyComplianceResponseToXmlObject produces, and reads only its
        /// ComplianceInfo into destination.Response.PolicyInformation.
        /// </summary>
        public static void ConvertXmlObjectToCheckPolicyComplianceResponse(object source, CheckPolicyComplianceRequest destination)
        {
            var xmlObject = source as XmlCheckPolicyComplianceRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsPolicyInformationCollection(xmlObject.ComplianceInfo, destination.Response.PolicyInformation, destination);
        }

        /// <summary>
        /// Expects XmlGetEffectivePolicyRequest and reads only its EffectivePolicyInformation into
        /// destination.Response.PolicyInformation.
        /// </summary>
        public static void ConvertXmlObjectToGetEffectivePolicyResponse(object source, GetEffectivePolicyRequest destination)
        {
            var xmlObject = source as XmlGetEffectivePolicyRequest;
            if (xmlObject == null)
                throw new InvalidOperationException();

            RequestSerializationHelpers.ConvertXmlObjectArrayToArsEffectivePolicyInformationCollection(xmlObject.EffectivePolicyInformation, destination.Response.PolicyInformation, destination);
        }

        /// <summary>
        /// Created by the static initializer through the protected constructor before Instance
        /// first returns it; readonly, so the shared instance is never replaced.
        /// </summary>
        private static readonly DefaultRequestTypeProvider _instance =
            new DefaultRequestTypeProvider();
    }
}
