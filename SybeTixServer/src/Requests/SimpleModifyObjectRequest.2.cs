/*
 * SimpleModifyObjectRequest.cs - defines a request to modify a directory object.
 */

using System;

namespace SybeTixServer.Requests
{
	/// <summary>
	/// Request for modifying an object. Besides attribute changes, it carries a DN and a NewRdn.
	/// </summary>
	internal class SimpleModifyObjectRequest : ModifyObjectRequest
	{
		public SimpleModifyObjectRequest()
			: base(new SimpleModifyObjectResponse())
		{
		}

		public override string DN
		{
			get { return _dn; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_dn = value;
			}
		}

		/// <summary>
		/// NewRdn follows the same rule as DN: empty by default, and null throws
		/// ArgumentNullException.
		/// </summary>
		public override string NewRdn
		{
			get { return _newRdn; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_newRdn = value;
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
		/// NewRdn is copied along with the DN.
		/// </summary>
		public override Request Clone()
		{
			// Both strings are copied through their setters, which cannot throw here because
			// neither field is ever null.
			SimpleModifyObjectRequest request = (SimpleModifyObjectRequest)base.Clone();
			request.DN = this.DN;
			request.NewRdn = this.NewRdn;
			// SimpleArsAttributeCollection.CopyTo adds a clone of each attribute, so edits to the
			// copy's attributes leave the original untouched.
			this.Attributes.CopyTo(request.Attributes);
			this.Controls.CopyTo(request.Controls);
			return request;
		}

		private string _dn = String.Empty;
		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
		private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
		private string _newRdn = String.Empty;
	}

	internal class SimpleModifyObjectResponse : ModifyObjectResponse
	{
		public SimpleModifyObjectResponse()
		{
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		/// <summary>
		/// Any other response type makes the cast throw InvalidCastException. Controls are appended
		/// to the target.
		/// </summary>
		public override void CopyTo(Response response)
		{
			SimpleModifyObjectResponse simpleResponse = (SimpleModifyObjectResponse)response;
			this.Controls.CopyTo(simpleResponse.Controls);
		}

		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
	}
}
