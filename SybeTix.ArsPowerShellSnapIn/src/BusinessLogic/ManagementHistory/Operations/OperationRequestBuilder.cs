/*
 * Converts the polymorphic Request inside an XmlOperationRequest into an OperationRequest. It
 * looks up the request object's exact runtime type in a table of creation delegates built in the
 * constructor. Each delegate casts to its XML type and fills only the fields that kind carries.
 * Attributes come from the attribute list builder and controls from the control list builder. Copy
 * also adds the source DN, move the new container, rename the new RDN, and review initiation its
 * GUID. An unknown request type yields a request with every field empty rather than an error.
 */
using System;
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class OperationRequestBuilder : IOperationRequestBuilder
	{
		/// <summary>
		/// Takes the request as object so one dictionary can hold handlers for unrelated XML types.
		/// </summary>
		private delegate IOperationRequest CreationDelegate(object request);

		private readonly IAttributeChangeInfoListBuilder attributesBuilder;
		private readonly IControlInfoListBuilder controlsBuilder;
		private readonly Dictionary<Type, CreationDelegate> delegateMap;

		public OperationRequestBuilder(IAttributeChangeInfoListBuilder attributesBuilder, IControlInfoListBuilder controlsBuilder)
		{
			this.attributesBuilder = attributesBuilder;
			this.controlsBuilder = controlsBuilder;

			// Keys are matched against GetType(), so a subclass of one of these types is not found
			// and falls through to the empty request.
			delegateMap = new Dictionary<Type, CreationDelegate>
			{
				{ typeof(XmlCopyObjectRequest), CreateCopyRequest },
				{ typeof(XmlCreateObjectRequest), CreateCreationRequest },
				{ typeof(XmlDeleteObjectRequest), CreateRemoveRequest },
				{ typeof(XmlDeprovisionRequest), CreateDeprovisionRequest },
				{ typeof(XmlUndoDeprovisionRequest), CreateUndoDeprovisionRequest },
				{ typeof(XmlMoveObjectRequest), CreateMoveRequest },
				{ typeof(XmlRenameObjectRequest), CreateRenameRequest },
				{ typeof(XmlModifyObjectRequest), CreateChangeRequest },
                { typeof(XmlInitiateReviewRequest), CreateInitiateReviewRequest }
            };
		}

		public IOperationRequest CreateOperationRequest(XmlOperationRequest xmlRequest)
		{
			if (xmlRequest == null)
				throw new ArgumentNullException("xmlRequest");

			// The string passed here becomes the exception message, not its parameter name.
			if (xmlRequest.Request == null)
				throw new ArgumentException("xmlRequest.Request");

			CreationDelegate @delegate;
			// For example, an XmlMoveObjectRequest finds CreateMoveRequest and yields a request
			// with only Controls and NewContainerDN set.
			if (!delegateMap.TryGetValue(xmlRequest.Request.GetType(), out @delegate))
				return new OperationRequest(null, null, null, null, null, Guid.Empty);

			return @delegate(xmlRequest.Request);
		}

		private IOperationRequest CreateCopyRequest(object xmlRequest)
		{
			var request = (XmlCopyObjectRequest)xmlRequest;
			// Copy is the only kind that records a source object DN.
			return new OperationRequest(attributesBuilder.CreateAttributeChangeList(request.Attributes), controlsBuilder.CreateControlInfoList(request.Controls), request.SourceObjectDN, null, null, Guid.Empty);
		}

		private IOperationRequest CreateMoveRequest(object xmlRequest)
		{
			var request = (XmlMoveObjectRequest)xmlRequest;
			return new OperationRequest(null, controlsBuilder.CreateControlInfoList(request.Controls), null, request.NewContainerDN, null, Guid.Empty);
		}

		private IOperationRequest CreateChangeRequest(object xmlRequest)
		{
			var request = (XmlModifyObjectRequest)xmlRequest;
			return new OperationRequest(attributesBuilder.CreateAttributeChangeList(request.Attributes), controlsBuilder.CreateControlInfoList(request.Controls), null, null, null, Guid.Empty);
		}

		private IOperationRequest CreateRenameRequest(object xmlRequest)
		{
			var request = (XmlRenameObjectRequest)xmlRequest;
			return new OperationRequest(null, controlsBuilder.CreateControlInfoList(request.Controls), null, null, request.NewRdn, Guid.Empty);
		}

		/// <summary>
		/// Creation, modification and undo-deprovision all record attribute changes and controls,
		/// and differ only in the XML type they read.
		/// </summary>
		private IOperationRequest CreateCreationRequest(object xmlRequest)
		{
			var request = (XmlCreateObjectRequest)xmlRequest;
			return new OperationRequest(attributesBuilder.CreateAttributeChangeList(request.Attributes), controlsBuilder.CreateControlInfoList(request.Controls), null, null, null, Guid.Empty);
		}

		/// <summary>
		/// Delete and deprovision record controls only.
		/// </summary>
		private IOperationRequest CreateRemoveRequest(object request)
		{
			var deleteRequest = (XmlDeleteObjectRequest)request;
			return new OperationRequest(null, controlsBuilder.CreateControlInfoList(deleteRequest.Controls), null, null, null, Guid.Empty);
		}

		private IOperationRequest CreateDeprovisionRequest(object request)
		{
			var deprovisionRequest = (XmlDeprovisionRequest)request;
			return new OperationRequest(null, controlsBuilder.CreateControlInfoList(deprovisionRequest.Controls), null, null, null, Guid.Empty);
		}

		private IOperationRequest CreateUndoDeprovisionRequest(object xmlRequest)
		{
			var request = (XmlUndoDeprovisionRequest)xmlRequest;
			return new OperationRequest(attributesBuilder.CreateAttributeChangeList(request.Attributes), controlsBuilder.CreateControlInfoList(request.Controls), null, null, null, Guid.Empty);
		}

        /// <summary>
        /// Static because it uses neither list builder; a review request supplies only its GUID,
        /// with no attributes or controls.
        /// </summary>
        private static IOperationRequest CreateInitiateReviewRequest(object xmlRequest)
        {
            var request = (XmlInitiateReviewRequest) xmlRequest;
            return new OperationRequest(null, null, null, null, null, request.AttestationReviewGuid);
        }
    }
}
