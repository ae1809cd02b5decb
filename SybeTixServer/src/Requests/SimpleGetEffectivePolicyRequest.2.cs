/*
 * SimpleGetEffectivePolicyRequest.cs - provides a request to gather the effective informational
 * policy that applies to some Active Directory object.
 */

using System;
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
	// Gathers the effective informational policy that applies to an object.
	internal class SimpleGetEffectivePolicyRequest : GetEffectivePolicyRequest
	{
		/// <summary>
		/// Each request gets its own response object, so policy results are never shared between
		/// instances.
		/// </summary>
		public SimpleGetEffectivePolicyRequest()
			: base(new SimpleGetEffectivePolicyResponse())
		{
		}

		/// <summary>
		/// DN starts empty and a null assignment throws ArgumentNullException, so reading DN never
		/// yields null.
		/// </summary>
		public override string DN
		{
			get { return _dn; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("dn");

				_dn = value;
			}
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		public override ArsAttributeCollection Attributes
		{
			get { return _attributes; }
		}

		/// <summary>
		/// ObjectClass and TargetRequestType accept null freely and start as null, unlike DN.
		/// </summary>
		public override string ObjectClass
		{
			get { return _objectClass; }
			set { _objectClass = value; }
		}

		public override string TargetRequestType
		{
			get { return _targetRequestType; }
			set { _targetRequestType = value; }
		}

		/// <summary>
		/// Clone sets the three strings through the properties, then appends attributes and
		/// controls into the copy's own collections. Attribute objects are cloned along the way by
		/// SimpleArsAttributeCollection.CopyTo.
		/// </summary>
		public override Request Clone()
		{
			SimpleGetEffectivePolicyRequest request =
				(SimpleGetEffectivePolicyRequest)base.Clone();
			request.DN = DN;
			request.ObjectClass = ObjectClass;
			request.TargetRequestType = TargetRequestType;
			this.Attributes.CopyTo(request.Attributes);
			this.Controls.CopyTo(request.Controls);
			return request;
		}

		private string _dn = String.Empty;
		private string _objectClass;
		private string _targetRequestType;
		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
		private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
	}

	// Provides a response to a simple synchronous request to gather the effective informational
	// policy that applies to an object.
	internal class SimpleGetEffectivePolicyResponse : GetEffectivePolicyResponse
	{
		public SimpleGetEffectivePolicyResponse()
		{
		}

		/// <summary>
		/// Returns the backing List itself, so results are added to it directly. CopyTo iterates
		/// this same list.
		/// </summary>
		public override ICollection<ArsEffectivePolicyInformation> PolicyInformation
		{
			get { return _policyInformation; }
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		/// <summary>
		/// Casts the target to SimpleGetEffectivePolicyResponse and throws InvalidCastException for
		/// other types. It then appends controls and a clone of each policy entry, keeping whatever
		/// the target already contained.
		/// </summary>
		public override void CopyTo(Response response)
		{
			SimpleGetEffectivePolicyResponse simpleResponse = (SimpleGetEffectivePolicyResponse)response;
			this.Controls.CopyTo(simpleResponse.Controls);

			foreach (ArsEffectivePolicyInformation x in this.PolicyInformation)
			{
				simpleResponse.PolicyInformation.Add(x.Clone());
			}
		}

		private readonly List<ArsEffectivePolicyInformation> _policyInformation = new List<ArsEffectivePolicyInformation>();
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
	}
}
