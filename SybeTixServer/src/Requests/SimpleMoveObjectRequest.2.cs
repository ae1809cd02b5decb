/*
 * SimpleMoveObjectRequest.cs - defines a request to move a directory object.
 */

using System;

namespace SybeTixServer.Requests
{
	// Move a directory object.
	internal class SimpleMoveObjectRequest : MoveObjectRequest
	{
		/// <summary>
		/// Gives the base a fresh response per request.
		/// </summary>
		public SimpleMoveObjectRequest()
			: base(new SimpleMoveObjectResponse())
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
		/// Empty by default, and a null assignment throws ArgumentNullException, so Clone can copy
		/// it through the setter.
		/// </summary>
		public override string NewContainerDN
		{
			get { return _newContainerDN; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_newContainerDN = value;
			}
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		/// <summary>
		/// Clone copies both DNs through the setters, then appends controls into the copy's own
		/// collection.
		/// </summary>
		public override Request Clone()
		{
			SimpleMoveObjectRequest request = (SimpleMoveObjectRequest)base.Clone();
			request.DN = this.DN;
			request.NewContainerDN = this.NewContainerDN;
			this.Controls.CopyTo(request.Controls);
			return request;
		}

		private string _dn = String.Empty;
		private string _newContainerDN = String.Empty;
		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
	}

	internal class SimpleMoveObjectResponse : MoveObjectResponse
	{
		public SimpleMoveObjectResponse()
		{
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		/// <summary>
		/// Throws InvalidCastException unless the target is a SimpleMoveObjectResponse. Controls
		/// are appended without clearing the target.
		/// </summary>
		public override void CopyTo(Response response)
		{
			SimpleMoveObjectResponse simpleResponse = (SimpleMoveObjectResponse)response;
			this.Controls.CopyTo(simpleResponse.Controls);
		}

		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
	}
}
