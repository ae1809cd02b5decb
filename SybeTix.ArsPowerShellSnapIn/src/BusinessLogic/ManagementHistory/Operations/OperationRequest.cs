/*
 * Immutable description of what an operation asked for: attribute changes, controls, a source
 * object DN, a new container DN, a new RDN and an attestation review GUID. OperationRequestBuilder
 * fills only the fields that fit each request kind and passes null or Guid.Empty for the rest.
 * Readers should therefore expect most properties to be unset.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
	public class OperationRequest : IOperationRequest
	{
		public OperationRequest(IEnumerable<IAttributeChangeInfo> attributes, IEnumerable<IControlInfo> controls, string sourceObjectDN, string newContainerDN, string newRDN, Guid attestationReviewGuid)
		{
			// The sequences are stored by reference as passed in.
			this.attributes = attributes;
			this.controls = controls;
			this.sourceObjectDN = sourceObjectDN;
			this.newContainerDN = newContainerDN;
			this.newRDN = newRDN;
			this.attestationReviewGuid = attestationReviewGuid;
		}

		public IEnumerable<IAttributeChangeInfo> AttributeChanges
		{
			get { return attributes; }
		}

		public IEnumerable<IControlInfo> Controls
		{
			get { return controls; }
		}

		public string SourceObjectDN
		{
			get { return sourceObjectDN; }
		}

		public string NewContainerDN
		{
			get { return newContainerDN; }
		}

		public string NewRDN
		{
			get { return newRDN; }
		}

		/// <summary>
		/// Guid.Empty except for requests built from an initiate-review request.
		/// </summary>
		public Guid AttestationReviewGuid
		{
			get { return attestationReviewGuid; }
		}

		private readonly IEnumerable<IAttributeChangeInfo> attributes;
		private readonly IEnumerable<IControlInfo> controls;
		private readonly string sourceObjectDN;
		private readonly string newContainerDN;
		private readonly string newRDN;
        private readonly Guid attestationReviewGuid;

    }
}
