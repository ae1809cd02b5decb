/*
 * SimpleGetAttributesRequest.cs - provides a request to retrieve the values of specific
 * attributes of some object.
 */

using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTixServer.Requests
{
	// Returns the values of specific attributes of an object.
	internal class SimpleGetAttributesRequest : GetAttributesRequest
	{
		/// <summary>
		/// Gives the base a fresh response, so returned attributes collect in a per-request
		/// collection.
		/// </summary>
		public SimpleGetAttributesRequest()
			: base(new SimpleGetAttributesResponse())
		{
		}

        /// <summary>
        /// The empty default and the null check keep DN non-null.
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

		/// <summary>
		/// Holds only attribute names, not values, so copying it duplicates a list of names.
		/// </summary>
		public override ArsAttributeNameCollection AttributeNames
		{
			get { return _attrNames; }
		}

        public override Request Clone()
        {
            SimpleGetAttributesRequest request = (SimpleGetAttributesRequest)base.Clone();
            // Assigns the field directly instead of going through the DN setter. The value is
            // already non-null because the setter guards every assignment.
            request._dn = _dn;
            this.AttributeNames.CopyTo(request.AttributeNames);
            this.Controls.CopyTo(request.Controls);
            return request;
        }

		private string _dn = String.Empty;
		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
		private readonly SimpleArsAttributeNameCollection _attrNames = new SimpleArsAttributeNameCollection();
	}

	// Provides a response to a simple synchronous request to get attributes of an object.
	internal class SimpleGetAttributesResponse : GetAttributesResponse
	{
		public SimpleGetAttributesResponse()
		{
		}

		public override ArsAttributeCollection Attributes
		{
			get { return _attributes; }
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		/// <summary>
		/// Throws InvalidCastException unless the target is a SimpleGetAttributesResponse.
		/// Attributes are appended as clones, and an entry whose name is already present replaces
		/// the earlier one. Controls are appended after the attributes.
		/// </summary>
		public override void CopyTo(Response response)
		{
			SimpleGetAttributesResponse simpleResponse = (SimpleGetAttributesResponse)response;
			this.Attributes.CopyTo(simpleResponse.Attributes);
			this.Controls.CopyTo(simpleResponse.Controls);
		}

		private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
    }
}
