/*
 * Converts request objects to and from XML-serializable objects for a fixed set of operations on
 * objects identified by a DN, and builds empty request objects from a type name. CreateRequest
 * turns a type string into a request instance. The four dispatchers then switch on that instance's
 * RequestType, cast it to the matching request class and hand it to one static helper per
 * operation and direction. Outgoing helpers build a new Xml object from the request or its
 * Response. Incoming helpers check the XML object's class and write into an existing request or
 * its Response, using RequestSerializationHelpers for collections and ArsExceptionSerializer for
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeTixServer.XmlObjects;
using RequestType = SybeTixServer.Requests.CommonRequestTypes;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Holds no instance fields, only the static shared instance, so one object can serve every
    /// caller. All converters below are static and can also be called directly without going
    /// through the interface.
    /// </summary>
    public class DefaultRequestTypeProvider : IRequestTypeProvider
    {
        /// <summary>
        /// Protected rather than private, so derived providers can still be constructed; other code
        /// reaches this provider through Instance.
        /// </summary>
        protected DefaultRequestTypeProvider()
        {
        }

        /// <summary>
        /// Created once during type initialization; readonly keeps the reference fixed, so Instance
        /// returns the same object on every call.
        /// </summary>
        static readonly DefaultRequestTypeProvider _instance = new DefaultRequestTypeProvider();


        /// <summary>
        /// Typed as the interface, so callers through this property see only the
        /// IRequestTypeProvider members and not the static helpers.
        /// </summary>
        public static IRequestTypeProvider Instance
        {
            get { return _instance; }
        }

        #region IRequestTypeProvider Members

        /// <summary>
        /// Maps a type string to a new, empty request object, which ConvertXmlObjectToRequest or
        /// caller code then fills. A C# string switch compares exactly and case-sensitively, so any
        /// value outside the listed constants, including null, reaches the default branch and
        /// throws NotSupportedException.
        /// </summary>
        public Request CreateRequest(string requestType)
        {
            switch(requestType)
            {
                case RequestType.CheckPolicyCompliance:
                    return new SimpleCheckPolicyComplianceRequest();
                case RequestType.CopyObject:
                    return new SimpleCopyObjectRequest();
                case RequestType.CreateObject:
                    return new SimpleCreateObjectRequest();
                case RequestType.DeleteObject:
                    return new SimpleDeleteObjectRequest();
                case RequestType.UnDeleteObject:
                    return new SimpleUnDeleteRequest();
                case RequestType.Deprovision:
                    return new SimpleDeprovisionRequest();
                case RequestType.UndoDeprovision:
                    return new SimpleUndoDeprovisionRequest();
                case RequestType.GetAttributes:
                    return new SimpleGetAttributesRequest();
                case RequestType.GetEffectivePolicy:
                    return new SimpleGetEffectivePolicyRequest();
                case RequestType.Lookup:
                    return new LookupRequest();
                case RequestType.ModifyObject:
                // ModifyObject and RenameObject share one request class; its incoming XML
                // converters accept either a modify or a rename XML object and tell them apart by
                // runtime class.
                case RequestType.RenameObject:
                    return new SimpleModifyObjectRequest();
                case RequestType.MoveObject:
                    return new SimpleMoveObjectRequest();
                case RequestType.Search:
                    return new SimpleSearchRequest();
                case RequestType.RunScheduledWorkflow:
                    return new SimpleRunScheduledWorkflowRequest();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Serializes the request side. The switch reads the request's own RequestType and casts to
        /// the class for that type, so a RequestType that disagrees with the instance's class
        /// throws InvalidCastException, and a type with no case throws NotImplementedException.
        /// Example: a CreateObjectRequest whose RequestType is CreateObject becomes an
        /// XmlCreateObjectRequest holding its DN, controls and attributes.
        /// </summary>
        public object ConvertRequestToXmlObject(Request request)
        {
            switch(request.RequestType)
            {
                case RequestType.CopyObject:
                    return ConvertCopyRequestToXmlObject((CopyObjectRequest)request);
                case RequestType.CreateObject:
                    return ConvertCreateRequestToXmlObject((CreateObjectRequest)request);
                case RequestType.DeleteObject:
                    return ConvertDeleteRequestToXmlObject((DeleteObjectRequest)request);
                case RequestType.UnDeleteObject:
                    return ConvertUnDeleteRequestToXmlObject((UnDeleteRequest)request);
                case RequestType.Deprovision:
                    return ConvertDeprovisionRequestToXmlObject((DeprovisionRequest)request);
                case RequestType.UndoDeprovision:
                    return ConvertUndoDeprovisionRequestToXmlObject((UndoDeprovisionRequest)request);
                case RequestType.ModifyObject:
                    return ConvertModifyRequestToXmlObject((ModifyObjectRequest)request);
                case RequestType.MoveObject:
                    return ConvertMoveRequestToXmlObject((MoveObjectRequest)request);
                case RequestType.GetAttributes:
                    return ConvertGetRequestToXmlObject((GetAttributesRequest)request);
                case RequestType.Search:
                    return ConvertSearchRequestToXmlObject((SearchRequest)request);
                case RequestType.CheckPolicyCompliance:
                    return ConvertCheckPolicyComplianceRequestToXmlObject((CheckPolicyComplianceRequest)request);
                case RequestType.GetEffectivePolicy:
                    return ConvertGetEffectivePolicyRequestToXmlObject((GetEffectivePolicyRequest)request);
                case RequestType.RunScheduledWorkflow:
                    return ConvertRunScheduledWorkflowRequestToXmlObject((RunScheduledWorkflowRequest)request);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Serializes the result side of a processed request. Each helper dereferences
        /// request.Response, so Response must be set before this is called. CheckPolicyCompliance
        /// and GetEffectivePolicy return their request XML class here, carrying only the policy
        /// information.
        /// </summary>
        public object ConvertResponseToXmlObject(Request request)
        {
            switch (request.RequestType)
            {
                case RequestType.CopyObject:
                    return ConvertCopyResponseToXmlObject((CopyObjectRequest)request);
                case RequestType.CreateObject:
                    return ConvertCreateResponseToXmlObject((CreateObjectRequest)request);
                case RequestType.DeleteObject:
                    return ConvertDeleteResponseToXmlObject((DeleteObjectRequest)request);
                case RequestType.UnDeleteObject:
                    return ConvertUnDeleteResponseToXmlObject((UnDeleteRequest)request);
                case RequestType.Deprovision:
                    return ConvertDeprovisionResponseToXmlObject((DeprovisionRequest)request);
                case RequestType.UndoDeprovision:
                    return ConvertUndoDeprovisionResponseToXmlObject((UndoDeprovisionRequest)request);
                case RequestType.ModifyObject:
                    return ConvertModifyResponseToXmlObject((ModifyObjectRequest)request);
                case RequestType.MoveObject:
                    return ConvertMoveResponseToXmlObject((MoveObjectRequest)request);
                case RequestType.GetAttributes:
                    return ConvertGetResponseToXmlObject((GetAttributesRequest)request);
                case RequestType.CheckPolicyCompliance:
                    return ConvertCheckPolicyComplianceResponseToXmlObject((CheckPolicyComplianceRequest)request);
                case RequestType.GetEffectivePolicy:
                    return ConvertGetEffectivePolicyResponseToXmlObject((GetEffectivePolicyRequest)request);
                case RequestType.Search:
                    return ConvertSearchResponseToXmlObject((SearchRequest)request);
                case RequestType.RunScheduledWorkflow:
                    return ConvertRunScheduledWorkflowResponseToXmlObject((RunScheduledWorkflowRequest)request);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Deserializes a request into an existing destination. The converter is chosen by
        /// destination.RequestType, not by the XML object, so destination must already have the
        /// right type, as one from CreateRequest does. The chosen helper then rejects an XML object
        /// of another class with InvalidOperationException. Example: a MoveObject destination plus
        /// an XmlMoveObjectRequest fills DN, NewContainerDN and controls; the same destination plus
        /// an XmlDeleteObjectRequest throws.
        /// </summary>
        public void ConvertXmlObjectToRequest(object xmlObject, Request destination)
        {
            switch (destination.RequestType)
            {
                case RequestType.CopyObject:
                    ConvertXmlObjectToCopyRequest(xmlObject, (CopyObjectRequest)destination);
                    return;
                case RequestType.CreateObject:
                    ConvertXmlObjectToCreateRequest(xmlObject, (CreateObjectRequest)destination);
                    return;
                case RequestType.DeleteObject:
                    ConvertXmlObjectToDeleteRequest(xmlObject, (DeleteObjectRequest)destination);
                    return;
                case RequestType.UnDeleteObject:
                    ConvertXmlObjectToUnDeleteRequest(xmlObject, (UnDeleteRequest)destination);
                    return;
                case RequestType.Deprovision:
                    ConvertXmlObjectToDeprovisionRequest(xmlObject, (DeprovisionRequest)destination);
                    return;
                case RequestType.UndoDeprovision:
                    ConvertXmlObjectToUndoDeprovisionRequest(xmlObject, (UndoDeprovisionRequest)destination);
                    return;
                case RequestType.GetAttributes:
                    ConvertXmlObjectToGetRequest(xmlObject, (GetAttributesRequest)destination);
                    return;
                case RequestType.ModifyObject:
                    ConvertXmlObjectToModifyRequest(xmlObject, (ModifyObjectRequest)destination);
                    return;
                case RequestType.MoveObject:
                    ConvertXmlObjectToMoveRequest(xmlObject, (MoveObjectRequest)destination);
                    return;
                case RequestType.CheckPolicyCompliance:
                    ConvertXmlObjectToCheckPolicyComplianceRequest(xmlObject,
                        (CheckPolicyComplianceRequest) destination);
                    return;
                case RequestType.GetEffectivePolicy:
                    ConvertXmlObjectToGetEffectivePolicyRequest(xmlObject, (GetEffectivePolicyRequest)destination);
                    return;
                case RequestType.RunScheduledWorkflow:
                    ConvertXmlObjectToRunScheduledWorkflowRequest(xmlObject, (RunScheduledWorkflowRequest)destination);
                    return;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Deserializes a result into destination.Response, choosing the helper by
        /// destination.RequestType exactly as ConvertXmlObjectToRequest does. The request-side
        /// fields of destination are left unchanged.
        /// </summary>
        public void ConvertXmlObjectToResponse(object xmlObject, Request destination)
        {
            switch (destination.RequestType)
            {
                case RequestType.CopyObject:
                    ConvertXmlObjectToCopyResponse(xmlObject, (CopyObjectRequest)destination);
                    return;
                case RequestType.CreateObject:
                    ConvertXmlObjectToCreateResponse(xmlObject, (CreateObjectRequest)destination);
                    return;
                case RequestType.DeleteObject:
                    ConvertXmlObjectToDeleteResponse(xmlObject, (DeleteObjectRequest)destination);
                    return;
                case RequestType.UnDeleteObject:
                    ConvertXmlObjectToUnDeleteResponse(xmlObject, (UnDeleteRequest)destination);
                    return;
                case RequestType.Deprovision:
                    ConvertXmlObjectToDeprovisionResponse(xmlObject, (DeprovisionRequest)destination);
                    return;
                case RequestType.UndoDeprovision:
                    ConvertXmlObjectToUndoDeprovisionResponse(xmlObject, (UndoDeprovisionRequest)destination);
                    return;
                case RequestType.GetAttributes:
                    ConvertXmlObjectToGetResponse(xmlObject, (GetAttributesRequest)destination);
                    return;
                case RequestType.ModifyObject:
                    ConvertXmlObjectToModifyResponse(xmlObject, (ModifyObjectRequest)destination);
                    return;
                case RequestType.MoveObject:
                    ConvertXmlObjectToMoveResponse(xmlObject, (MoveObjectRequest)destination);
                    return;
                case RequestType.CheckPolicyCompliance:
                    ConvertXmlObjectToCheckPolicyComplianceResponse(xmlObject, (CheckPolicyComplianceRequest)destination);
                    return;
                case RequestType.GetEffectivePolicy:
                    ConvertXmlObjectToGetEffectivePolicyResponse(xmlObject, (GetEffectivePolicyRequest)destination);
                    return;
                case RequestType.RunScheduledWorkflow:
                    ConvertXmlObjectToRunScheduledWorkflowResponse(xmlObject, (RunScheduledWorkflowRequest)destination);
                    return;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Builds a new 15-element array on every get, so no caller can change a shared list.
        /// Because it is an array behind IList, Add and Remove throw NotSupportedException. Every
        /// entry has a case in CreateRequest.
        /// </summary>
        public IList<string> SupportedRequestTypes
        {
            get
            {
                return new string[]  {
                    RequestType.CheckPolicyCompliance,
                    RequestType.CopyObject,
                    RequestType.CreateObject,
                    RequestType.DeleteObject,
                    RequestType.UnDeleteObject,
                    RequestType.Deprovision,
                    RequestType.UndoDeprovision,
                    RequestType.GetAttributes,
                    RequestType.GetEffectivePolicy,
                    RequestType.Lookup,
                    RequestType.ModifyObject,
                    RequestType.MoveObject,
                    RequestType.RenameObject,
                    RequestType.RunScheduledWorkflow,
                    RequestType.Search,
                };
            }
        }

        /// <summary>
        /// Lists the XML classes this provider builds or accepts, again as a new array on every
        /// get. Most operations contribute a request and a response class. CheckPolicyCompliance
        /// and GetEffectivePolicy contribute only their request class, which their response
        /// converters also build and expect. The two rename classes are only accepted, through the
        /// Modify converters, and are never built by this class.
        /// </summary>
        public IList<System.Type> SupportedXmlRequestTypes
        {
            get
            {
                return new System.Type[]  {
                    typeof (XmlCopyObjectRequest),
                    typeof (XmlCopyObjectResponse),
                    typeof (XmlCreateObjectRequest),
                    typeof (XmlCreateObjectResponse),
                    typeof (XmlDeleteObjectRequest),
                    typeof (XmlDeleteObjectResponse),
                    typeof (XmlUnDeleteRequest),
                    typeof (XmlUnDeleteResponse),
                    typeof (XmlDeprovisionRequest),
                    typeof (XmlDeprovisionResponse),
                    typeof (XmlUndoDeprovisionRequest),
                    typeof (XmlUndoDeprovisionResponse),
                    typeof (XmlModifyObjectRequest),
                    typeof (XmlModifyObjectResponse),
                    typeof (XmlMoveObjectRequest),
                    typeof (XmlMoveObjectResponse),
                    typeof (XmlRenameObjectRequest),
                    typeof (XmlRenameObjectResponse),
                    typeof (XmlGetAttributesRequest),
                    typeof (XmlGetAttributesResponse),
                    typeof(XmlSearchRequest),
                    typeof(XmlSearchResponse),
                    typeof(XmlCheckPolicyComplianceRequest),
                    typeof(XmlGetEffectivePolicyRequest),
                    typeof(XmlRunScheduledWorkflowRequest),
                    typeof(XmlRunScheduledWorkflowResponse),
                };
            }
        }

        #endregion

        #region Request Conversion Helpers

        /// <summary>
        /// Copies DN and SourceObjectDN unchanged and turns the controls and attributes collections
        /// into XML arrays; ConvertXmlObjectToCopyRequest reads the same four values back.
        /// </summary>
        public static object ConvertCopyRequestToXmlObject(CopyObjectRequest request)
        {
            return new XmlCopyObjectRequest()
            {
                DN = request.DN,
                SourceObjectDN = request.SourceObjectDN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes)
            };
        }

        /// <summary>
        /// Sends the new object's DN with its controls and attributes. On the way out a null DN
        /// stays null; only the incoming converters replace it with an empty string.
        /// </summary>
        public static object ConvertCreateRequestToXmlObject(CreateObjectRequest request)
        {
            return new XmlCreateObjectRequest()
            {
                DN = request.DN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes)
            };
        }

        /// <summary>
        /// Delete sends only DN and controls; no attribute array is built for it.
        /// </summary>
        public static object ConvertDeleteRequestToXmlObject(DeleteObjectRequest request)
        {
            return new XmlDeleteObjectRequest()
            {
                DN = request.DN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls)
            };
        }

        /// <summary>
        /// Besides DN, undelete sends LastKnownDN. Both are copied unchanged; the incoming side
        /// maps either one to an empty string when it is null.
        /// </summary>
        public static object ConvertUnDeleteRequestToXmlObject(UnDeleteRequest request)
        {
            return new XmlUnDeleteRequest()
            {
                DN = request.DN,
                LastKnownDN = request.LastKnownDN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls)
            };
        }

        /// <summary>
        /// Deprovision sends only DN and controls, the same shape as delete.
        /// </summary>
        public static object ConvertDeprovisionRequestToXmlObject(DeprovisionRequest request)
        {
            return new XmlDeprovisionRequest()
            {
                DN = request.DN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls)
            };
        }

        /// <summary>
        /// Unlike deprovision, the undo request also sends attributes, and
        /// ConvertXmlObjectToUndoDeprovisionRequest reads them back into destination.Attributes.
        /// </summary>
        public static object ConvertUndoDeprovisionRequestToXmlObject(UndoDeprovisionRequest request)
        {
            return new XmlUndoDeprovisionRequest()
            {
                DN = request.DN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes)
            };
        }

        /// <summary>
        /// Only the modify form is built. A rename held in the same request class is still written
        /// as an XmlModifyObjectRequest with DN, controls and attributes, and NewRdn is not copied.
        /// </summary>
        public static object ConvertModifyRequestToXmlObject(ModifyObjectRequest request)
        {
            return new XmlModifyObjectRequest()
            {
                DN = request.DN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes)
            };
        }

        /// <summary>
        /// Sends the names of the attributes to read, not attribute values, so it uses the
        /// attribute-name array helper instead of the attribute helper.
        /// </summary>
        public static object ConvertGetRequestToXmlObject(GetAttributesRequest request)
        {
            return new XmlGetAttributesRequest()
            {
                DN = request.DN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                AttributeNames = RequestSerializationHelpers.ConvertArsAttributeNameCollectionToXmlObjectArray(request.AttributeNames)
            };
        }

        /// <summary>
        /// Passes Filter, Scope and PageSize through unchanged, together with DN, controls and the
        /// requested attribute names; nothing is validated or defaulted here.
        /// </summary>
        public static object ConvertSearchRequestToXmlObject(SearchRequest request)
        {
            return new XmlSearchRequest()
            {
                DN = request.DN,
                Filter = request.Filter,
                Scope = request.Scope,
                PageSize = request.PageSize,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                AttributeNames = RequestSerializationHelpers.ConvertArsAttributeNameCollectionToXmlObjectArray(request.AttributeNames)
            };
        }

        /// <summary>
        /// Move sends the object's DN, the target NewContainerDN and controls; the incoming side
        /// maps a null for either DN to an empty string.
        /// </summary>
        public static object ConvertMoveRequestToXmlObject(MoveObjectRequest request)
        {
            return new XmlMoveObjectRequest()
            {
                DN = request.DN,
                NewContainerDN = request.NewContainerDN,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
            };
        }

        /// <summary>
        /// Besides the request data, this reads request.Response.PolicyInformation, so Response
        /// must be non-null even when only the request side is serialized. The response direction
        /// reuses this same XML class.
        /// </summary>
        public static object ConvertCheckPolicyComplianceRequestToXmlObject(CheckPolicyComplianceRequest request)
        {
            var xmlRequest = new XmlCheckPolicyComplianceRequest()
            {
                DN = request.DN,
                ObjectClass = request.ObjectClass,
                ComplianceInfo = RequestSerializationHelpers.ConvertArsPolicyInformationCollectionToXmlObjectArray(request.Response.PolicyInformation),
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes)
            };

            // The object is returned as object, so callers need the XML class listed in
            // SupportedXmlRequestTypes to handle it.
            return xmlRequest;
        }

        /// <summary>
        /// Mirrors the compliance converter: DN, ObjectClass, controls and attributes come from the
        /// request, and EffectivePolicyInformation comes from request.Response, which therefore
        /// must be set.
        /// </summary>
        public static object ConvertGetEffectivePolicyRequestToXmlObject(GetEffectivePolicyRequest request)
        {
            GetEffectivePolicyRequest effpolRequest = (GetEffectivePolicyRequest)request;
            return new XmlGetEffectivePolicyRequest
            {
                DN = request.DN,
                ObjectClass = request.ObjectClass,
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Attributes),
                EffectivePolicyInformation = RequestSerializationHelpers.ConvertArsEffectivePolicyInformationCollectionToXmlObjectArray(effpolRequest.Response.PolicyInformation)
            };
        }

        /// <summary>
        /// Only DN and the IsStartedBySchedule flag are written; no controls or attributes are sent
        /// for this type.
        /// </summary>
        public static object ConvertRunScheduledWorkflowRequestToXmlObject(RunScheduledWorkflowRequest request)
        {
            return new XmlRunScheduledWorkflowRequest()
            {
                DN = request.DN,
                IsStartedBySchedule = request.IsStartedBySchedule
            };
        }
        #endregion

        #region Response Conversion Helpers

        /// <summary>
        /// Only the response controls are written for search.
        /// </summary>
        public static object ConvertSearchResponseToXmlObject(SearchRequest request)
        {
            return new XmlSearchResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
            };
        }

        /// <summary>
        /// Writes the response controls and the error turned into XML by
        /// ArsExceptionSerializer.ExceptionToXmlError; ConvertXmlObjectToCopyResponse turns it back
        /// with XmlErrorToException.
        /// </summary>
        public static object ConvertCopyResponseToXmlObject(CopyObjectRequest request)
        {
            return new XmlCopyObjectResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Same shape as the copy response: controls plus the serialized Response.Error.
        /// </summary>
        public static object ConvertCreateResponseToXmlObject(CreateObjectRequest request)
        {
            return new XmlCreateObjectResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Delete response: controls and the serialized error, nothing specific to the deleted
        /// object.
        /// </summary>
        public static object ConvertDeleteResponseToXmlObject(DeleteObjectRequest request)
        {
            return new XmlDeleteObjectResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Undelete response: controls and the serialized error only; LastKnownDN is not sent back.
        /// </summary>
        public static object ConvertUnDeleteResponseToXmlObject(UnDeleteRequest request)
        {
            return new XmlUnDeleteResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Deprovision response: controls and the serialized error.
        /// </summary>
        public static object ConvertDeprovisionResponseToXmlObject(DeprovisionRequest request)
        {
            return new XmlDeprovisionResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Undo-deprovision response: controls and the serialized error; the attributes sent with
        /// the request are not echoed.
        /// </summary>
        public static object ConvertUndoDeprovisionResponseToXmlObject(UndoDeprovisionRequest request)
        {
            return new XmlUndoDeprovisionResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Serves both modify and rename results, since both use this request class; the XML is
        /// always the modify response class.
        /// </summary>
        public static object ConvertModifyResponseToXmlObject(ModifyObjectRequest request)
        {
            return new XmlModifyObjectResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Returns the attribute values read, from Response.Attributes, along with the controls; no
        /// error is written for this type.
        /// </summary>
        public static object ConvertGetResponseToXmlObject(GetAttributesRequest request)
        {
            return new XmlGetAttributesResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Attributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(request.Response.Attributes)
            };
        }

        /// <summary>
        /// Move response: controls and the serialized error; the new container DN is not sent back.
        /// </summary>
        public static object ConvertMoveResponseToXmlObject(MoveObjectRequest request)
        {
            return new XmlMoveObjectResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls),
                Error = ArsExceptionSerializer.ExceptionToXmlError(request.Response.Error)
            };
        }

        /// <summary>
        /// Builds an XmlCheckPolicyComplianceRequest, not a response class, with only
        /// ComplianceInfo set, so DN, ObjectClass, attributes and controls are left unset.
        /// ConvertXmlObjectToCheckPolicyComplianceResponse expects this same class.
        /// </summary>
        public static object ConvertCheckPolicyComplianceResponseToXmlObject(CheckPolicyComplianceRequest request)
        {
            return new XmlCheckPolicyComplianceRequest
                   {
                       ComplianceInfo = RequestSerializationHelpers.ConvertArsPolicyInformationCollectionToXmlObjectArray(request.Response.PolicyInformation)
                   };
        }

        /// <summary>
        /// As with compliance, the result travels in the request XML class with only
        /// EffectivePolicyInformation set; ConvertXmlObjectToGetEffectivePolicyResponse expects
        /// this class.
        /// </summary>
        public static object ConvertGetEffectivePolicyResponseToXmlObject(GetEffectivePolicyRequest request)
        {
            return new XmlGetEffectivePolicyRequest
                   {
                       EffectivePolicyInformation = RequestSerializationHelpers.ConvertArsEffectivePolicyInformationCollectionToXmlObjectArray(request.Response.PolicyInformation)
                   };

        }

        /// <summary>
        /// Only controls are returned for a scheduled workflow run; no error conversion takes
        /// place.
        /// </summary>
        public static object ConvertRunScheduledWorkflowResponseToXmlObject(RunScheduledWorkflowRequest request)
        {
            return new XmlRunScheduledWorkflowResponse()
            {
                Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(request.Response.Controls)
            };
        }
        #endregion

        #region Xml Request Conversion Helpers
        /// <summary>
        /// Incoming helpers begin with an as cast, so a null source or one of another XML class
        /// throws InvalidOperationException before destination is changed. DN and SourceObjectDN
        /// become empty strings when absent. The attribute and control arrays are handed to the
        /// helpers along with the destination's existing collections, which the helpers fill.
        /// </summary>
        public static void ConvertXmlObjectToCopyRequest(object source, CopyObjectRequest destination)
        {
            XmlCopyObjectRequest typedXmlObject = source as XmlCopyObjectRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            // Example: an XML object whose DN is null yields destination.DN equal to the empty
            // string; a DN of "CN=A" is kept as it is.
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            destination.SourceObjectDN = typedXmlObject.SourceObjectDN == null ? string.Empty : typedXmlObject.SourceObjectDN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes, destination.Attributes);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Reads DN with the empty-string default, then attributes and controls into destination's
        /// own collections; a wrong or null source throws before any of these writes.
        /// </summary>
        public static void ConvertXmlObjectToCreateRequest(object source, CreateObjectRequest destination)
        {
            XmlCreateObjectRequest typedXmlObject = source as XmlCreateObjectRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes, destination.Attributes);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Reads only DN and controls, matching what ConvertDeleteRequestToXmlObject writes.
        /// </summary>
        public static void ConvertXmlObjectToDeleteRequest(object source, DeleteObjectRequest destination)
        {
            XmlDeleteObjectRequest typedXmlObject = source as XmlDeleteObjectRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Both DN and LastKnownDN fall back to the empty string when the XML leaves them null.
        /// </summary>
        public static void ConvertXmlObjectToUnDeleteRequest(object source, UnDeleteRequest destination)
        {
            XmlUnDeleteRequest typedXmlObject = source as XmlUnDeleteRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            destination.LastKnownDN = typedXmlObject.LastKnownDN == null ? string.Empty : typedXmlObject.LastKnownDN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Reads DN with the empty-string default and the controls; there are no attributes to
        /// read.
        /// </summary>
        public static void ConvertXmlObjectToDeprovisionRequest(object source, DeprovisionRequest destination)
        {
            XmlDeprovisionRequest typedXmlObject = source as XmlDeprovisionRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Reads DN plus attributes and controls; attributes are converted before controls, the
        /// same order as the create converter.
        /// </summary>
        public static void ConvertXmlObjectToUndoDeprovisionRequest(object source, UndoDeprovisionRequest destination)
        {
            XmlUndoDeprovisionRequest typedXmlObject = source as XmlUndoDeprovisionRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes, destination.Attributes);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Fills destination.AttributeNames with the requested names through the attribute-name
        /// helper, after DN and controls.
        /// </summary>
        public static void ConvertXmlObjectToGetRequest(object source, GetAttributesRequest destination)
        {
            XmlGetAttributesRequest typedXmlObject = source as XmlGetAttributesRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeNameCollection(typedXmlObject.AttributeNames, destination.AttributeNames);
        }

        /// <summary>
        /// Accepts two XML classes for one request class. A modify object supplies DN, attributes
        /// and controls; a rename object supplies DN, NewRdn and controls but no attributes. Any
        /// other source, including null, fails both checks and throws InvalidOperationException.
        /// </summary>
        public static void ConvertXmlObjectToModifyRequest(object source, ModifyObjectRequest destination)
        {
            if (source is XmlModifyObjectRequest)
            {
                XmlModifyObjectRequest typedXmlObject = source as XmlModifyObjectRequest;
                destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes,
                    destination.Attributes);
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
                return;
            }

            if (source is XmlRenameObjectRequest)
            {
                XmlRenameObjectRequest typedXmlObject = source as XmlRenameObjectRequest;
                destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
                // NewRdn is set only on the rename path; on the modify path destination keeps
                // whatever NewRdn it already had.
                destination.NewRdn = typedXmlObject.NewRdn == null ? string.Empty : typedXmlObject.NewRdn;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
                return;
            }

            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Both DN and NewContainerDN fall back to the empty string, so move code can compare them
        /// without null checks.
        /// </summary>
        public static void ConvertXmlObjectToMoveRequest(object source, MoveObjectRequest destination)
        {
            XmlMoveObjectRequest typedXmlObject = source as XmlMoveObjectRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            destination.NewContainerDN = typedXmlObject.NewContainerDN == null ? string.Empty : typedXmlObject.NewContainerDN;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Reads DN, ObjectClass, attributes and controls. ComplianceInfo is ignored here and is
        /// read only by the response converter.
        /// </summary>
        public static void ConvertXmlObjectToCheckPolicyComplianceRequest(object source, CheckPolicyComplianceRequest destination)
        {
            XmlCheckPolicyComplianceRequest typedXmlObject = source as XmlCheckPolicyComplianceRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            // ObjectClass gets no empty-string replacement, unlike DN, so a missing value stays
            // null on destination.
            destination.ObjectClass = typedXmlObject.ObjectClass;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes, destination.Attributes);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// EffectivePolicyInformation in the same XML class is not read here; only
        /// ConvertXmlObjectToGetEffectivePolicyResponse reads it, into destination.Response.
        /// </summary>
        public static void ConvertXmlObjectToGetEffectivePolicyRequest(object source, GetEffectivePolicyRequest destination)
        {
            // DN, ObjectClass, attributes and controls are read; ObjectClass is copied as received.
            XmlGetEffectivePolicyRequest typedXmlObject = source as XmlGetEffectivePolicyRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            destination.DN = typedXmlObject.DN == null ? string.Empty : typedXmlObject.DN;
            destination.ObjectClass = typedXmlObject.ObjectClass;
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes, destination.Attributes);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Controls);
        }

        /// <summary>
        /// Reads only DN and IsStartedBySchedule; no controls or attributes are taken from the XML.
        /// </summary>
        public static void ConvertXmlObjectToRunScheduledWorkflowRequest(object source, RunScheduledWorkflowRequest destination)
        {
            XmlRunScheduledWorkflowRequest typedXmlObject = source as XmlRunScheduledWorkflowRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();

            // DN is copied without the empty-string replacement used by the other incoming
            // converters, so a null DN in the XML stays null.
            destination.DN = typedXmlObject.DN;
            destination.IsStartedBySchedule = typedXmlObject.IsStartedBySchedule;
        }
        #endregion

        #region Xml Response Conversion Helpers
        /// <summary>
        /// Response converters write into destination.Response, which must already exist;
        /// destination's request-side fields are not touched. A source of the wrong class throws
        /// InvalidOperationException first.
        /// </summary>
        public static void ConvertXmlObjectToCopyResponse(object source, CopyObjectRequest destination)
        {
            XmlCopyObjectResponse typedXmlObject = source as XmlCopyObjectResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            // The XML error is turned back into an exception object and stored on Response.Error,
            // replacing any earlier value.
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Restores the create response controls, then the error through XmlErrorToException, in
        /// the same order as the copy converter.
        /// </summary>
        public static void ConvertXmlObjectToCreateResponse(object source, CreateObjectRequest destination)
        {
            XmlCreateObjectResponse typedXmlObject = source as XmlCreateObjectResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Restores the delete response controls and error into destination.Response.
        /// </summary>
        public static void ConvertXmlObjectToDeleteResponse(object source, DeleteObjectRequest destination)
        {
            XmlDeleteObjectResponse typedXmlObject = source as XmlDeleteObjectResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Restores the undelete response controls and error; LastKnownDN on destination is left
        /// unchanged.
        /// </summary>
        public static void ConvertXmlObjectToUnDeleteResponse(object source, UnDeleteRequest destination)
        {
            XmlUnDeleteResponse typedXmlObject = source as XmlUnDeleteResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Restores the deprovision response controls and error.
        /// </summary>
        public static void ConvertXmlObjectToDeprovisionResponse(object source, DeprovisionRequest destination)
        {
            XmlDeprovisionResponse typedXmlObject = source as XmlDeprovisionResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Restores the undo-deprovision response controls and error; destination.Attributes is
        /// left unchanged.
        /// </summary>
        public static void ConvertXmlObjectToUndoDeprovisionResponse(object source, UndoDeprovisionRequest destination)
        {
            XmlUndoDeprovisionResponse typedXmlObject = source as XmlUndoDeprovisionResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Fills Response.Controls and Response.Attributes with the values returned; no error is
        /// read for this type.
        /// </summary>
        public static void ConvertXmlObjectToGetResponse(object source, GetAttributesRequest destination)
        {
            XmlGetAttributesResponse typedXmlObject = source as XmlGetAttributesResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(typedXmlObject.Attributes, destination.Response.Attributes);
        }

        /// <summary>
        /// Counterpart of ConvertXmlObjectToModifyRequest: a modify response and a rename response
        /// are handled the same way, each restoring controls and error; only the accepted XML class
        /// differs. Any other source, including null, throws InvalidOperationException.
        /// </summary>
        public static void ConvertXmlObjectToModifyResponse(object source, ModifyObjectRequest destination)
        {
            if (source is XmlModifyObjectResponse)
            {
                XmlModifyObjectResponse typedXmlObject = source as XmlModifyObjectResponse;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
                destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                    typedXmlObject.Error);
                return;
            }

            if (source is XmlRenameObjectResponse)
            {
                XmlRenameObjectResponse typedXmlObject = source as XmlRenameObjectResponse;
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
                destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                    typedXmlObject.Error);
                return;
            }

            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Restores the move response controls and error; NewContainerDN on destination is left
        /// unchanged.
        /// </summary>
        public static void ConvertXmlObjectToMoveResponse(object source, MoveObjectRequest destination)
        {
            XmlMoveObjectResponse typedXmlObject = source as XmlMoveObjectResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
            destination.Response.Error = ArsExceptionSerializer.XmlErrorToException(
                typedXmlObject.Error);
        }

        /// <summary>
        /// Expects XmlCheckPolicyComplianceRequest, the class
        /// ConvertCheckPolicyComplianceResponseToXmlObject builds, and reads only ComplianceInfo
        /// into Response.PolicyInformation; DN and the other fields in the XML are ignored.
        /// </summary>
        public static void ConvertXmlObjectToCheckPolicyComplianceResponse(object source, CheckPolicyComplianceRequest destination)
        {
            var typedXmlObject = source as XmlCheckPolicyComplianceRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsPolicyInformationCollection(
                typedXmlObject.ComplianceInfo, destination.Response.PolicyInformation);
        }

        /// <summary>
        /// Expects XmlGetEffectivePolicyRequest, matching the response serializer, and reads only
        /// EffectivePolicyInformation into Response.PolicyInformation.
        /// </summary>
        public static void ConvertXmlObjectToGetEffectivePolicyResponse(object source, GetEffectivePolicyRequest destination)
        {
            var typedXmlObject = source as XmlGetEffectivePolicyRequest;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsEffectivePolicyInformationCollection(typedXmlObject.EffectivePolicyInformation, destination.Response.PolicyInformation);
        }

        /// <summary>
        /// Restores only the response controls; the result carries no error or other data in this
        /// direction.
        /// </summary>
        public static void ConvertXmlObjectToRunScheduledWorkflowResponse(object source, RunScheduledWorkflowRequest destination)
        {
            var typedXmlObject = source as XmlRunScheduledWorkflowResponse;
            if (typedXmlObject == null)
                throw new System.InvalidOperationException();
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsControlCollection(typedXmlObject.Controls, destination.Response.Controls);
        }
        #endregion
    }
}
