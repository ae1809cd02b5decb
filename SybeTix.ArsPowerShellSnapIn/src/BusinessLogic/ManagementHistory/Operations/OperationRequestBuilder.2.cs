/*
 * Converts the polymorphic request inside an XmlOperationRequest into an OperationRequest. It
 * looks up a handler by the runtime type of xmlRequest.Request in a dictionary built in the
 * constructor. Each handler casts the object back to its XML request type and fills only the
 * fields that request kind carries, delegating attribute and control lists to the injected list
 * builders. Types with no handler produce an OperationRequest whose fields are all null instead of
 * an error.
 */
using System;
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public class OperationRequestBuilder : IOperationRequestBuilder
    {
        /// <summary>
        /// Takes object so that handlers for different XML request types fit in one dictionary;
        /// each handler casts to its own type.
        /// </summary>
        private delegate IOperationRequest CreationDelegate(object request);

        public OperationRequestBuilder(IAttributeChangeInfoListBuilder attributesBuilder, IControlInfoListBuilder controlsBuilder)
        {
            this.attributesBuilder = attributesBuilder;
            this.controlsBuilder = controlsBuilder;
            // Built per instance and holds nine request types; a new request kind needs an entry
            // here, or it falls through to the all-null result.
            this.delegateMap = new Dictionary<Type, CreationDelegate>
            {
                {typeof(XmlCopyObjectRequest), CreateCopyRequest},
                {typeof(XmlCreateObjectRequest), CreateCreationRequest},
                {typeof(XmlDeleteObjectRequest), CreateRemoveRequest},
                {typeof(XmlDeprovisionRequest), CreateDeprovisionRequest},
                {typeof(XmlUndoDeprovisionRequest), CreateUndoDeprovisionRequest},
                {typeof(XmlMoveObjectRequest), CreateMoveRequest},
                {typeof(XmlRenameObjectRequest), CreateRenameRequest},
                {typeof(XmlModifyObjectRequest), CreateChangeRequest},
                {typeof(XmlUnDeleteRequest), CreateUndeleteRequest}
            };
        }
        
        public IOperationRequest CreateOperationRequest(XmlOperationRequest xmlRequest)
        {
            // A missing wrapper is an argument error, unlike an unknown request type, which is
            // tolerated below.
            if (xmlRequest == null)
            {
                throw new ArgumentNullException("xmlRequest");
            }
            // An empty wrapper also throws, as ArgumentException, before any lookup.
            if (xmlRequest.Request == null)
            {
                throw new ArgumentException("xmlRequest.Request");
            }
            
            CreationDelegate creationDelegate;
            // The lookup uses the exact runtime type, so an instance of a class derived from a
            // mapped type finds no handler.
            if (!delegateMap.TryGetValue(xmlRequest.Request.GetType(), out creationDelegate))
            {
                // Unknown request types do not throw; the caller gets a request with no
                // attributes, controls or DNs.
                return new OperationRequest(null, null, null, null, null); // Could not resolve the request
            }
            return creationDelegate(xmlRequest.Request);
        }

        private IOperationRequest CreateCopyRequest(object xmlRequest)
        {
            
            var request = (XmlCopyObjectRequest) xmlRequest;
            // Copy carries attribute changes, controls and the source object DN; no container or
            // RDN.
            return new OperationRequest(
                        attributesBuilder.CreateAttributeChangeList(request.Attributes),
                        controlsBuilder.CreateControlInfoList(request.Controls),
                        request.SourceObjectDN,
                        null,
                        null);
        }
        
        private IOperationRequest CreateMoveRequest(object xmlRequest)
        {
            var request = (XmlMoveObjectRequest)xmlRequest;
            // Move carries only controls and the new container DN.
            return new OperationRequest(
                        null,
                        controlsBuilder.CreateControlInfoList(request.Controls),
                        null,
                        request.NewContainerDN,
                        null);
        }
        
        private IOperationRequest CreateChangeRequest(object xmlRequest)
        {
            var request = (XmlModifyObjectRequest) xmlRequest;
            // Modify carries attribute changes and controls only.
            return new OperationRequest(
                        attributesBuilder.CreateAttributeChangeList(request.Attributes),
                        controlsBuilder.CreateControlInfoList(request.Controls),
                        null,
                        null,
                        null);
        }
        
        private IOperationRequest CreateRenameRequest(object xmlRequest)
        {
            var request = (XmlRenameObjectRequest) xmlRequest;
            // Rename carries only controls and the new RDN.
            return new OperationRequest(
                        null,
                        controlsBuilder.CreateControlInfoList(request.Controls),
                        null,
                        null,
                        request.NewRdn);
        }

        private IOperationRequest CreateCreationRequest(object xmlRequest)
        {
            var request = (XmlCreateObjectRequest)xmlRequest;
            // Create carries attribute changes and controls, with no DN fields.
            return new OperationRequest(
                        attributesBuilder.CreateAttributeChangeList(request.Attributes),
                        controlsBuilder.CreateControlInfoList(request.Controls),
                        null,
                        null,
                        null);
        }
        
        private IOperationRequest CreateRemoveRequest(object request)
        {
            var deleteRequest = (XmlDeleteObjectRequest) request;
            // Delete carries controls only.
            return new OperationRequest(
                        null,
                        controlsBuilder.CreateControlInfoList(deleteRequest.Controls),
                        null,
                        null,
                        null);
        }
        
        private IOperationRequest CreateDeprovisionRequest(object request)
        {
            var deprovision = (XmlDeprovisionRequest) request;
            // Deprovision carries controls only.
            return new OperationRequest(
                        null,
                        controlsBuilder.CreateControlInfoList(deprovision.Controls),
                        null,
                        null,
                        null);
        }

        private IOperationRequest CreateUndoDeprovisionRequest(object xmlRequest)
        {
            var request = (XmlUndoDeprovisionRequest)xmlRequest;
            // Undo-deprovision carries attribute changes and controls, like modify.
            return new OperationRequest(
                        attributesBuilder.CreateAttributeChangeList(request.Attributes),
                        controlsBuilder.CreateControlInfoList(request.Controls),
                        null,
                        null,
                        null);
        }
        
        private IOperationRequest CreateUndeleteRequest(object request)
        {
            var unDeleteRequest = (XmlUnDeleteRequest) request;
            // Undelete carries controls only.
            return new OperationRequest(
                        null,
                        controlsBuilder.CreateControlInfoList(unDeleteRequest.Controls),
                        null,
                        null,
                        null);
        }
        
        private readonly IAttributeChangeInfoListBuilder attributesBuilder;
        private readonly IControlInfoListBuilder controlsBuilder;
        private readonly Dictionary<Type, CreationDelegate> delegateMap;
    }
}
