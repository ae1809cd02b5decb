/*
 * SimpleDeleteObjectRequest.cs - defines a request to delete a directory object.
 */

using System;
using System.Diagnostics;
using System.ComponentModel;

namespace SybeTixServer.Requests
{
    using SybeTixServer.XmlObjects;

    /// <summary>
    /// Request for deleting an object, addressed by DN. It carries controls but no attributes.
    /// </summary>
    internal class SimpleDeleteObjectRequest : DeleteObjectRequest
    {
        /// <summary>
        /// Hidden from editor completion lists. Even so, each construction still supplies its own
        /// response to the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleDeleteObjectRequest()
            : base(new SimpleDeleteObjectResponse())
        {
        }

        /// <summary>
        /// DN defaults to an empty string and rejects null with ArgumentNullException, so Clone can
        /// copy it through the setter without risk of that exception.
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
        /// Only DN and controls make up this request's own state, so those are all Clone adds
        /// beyond what base.Clone does.
        /// </summary>
        public override Request Clone()
        {
            SimpleDeleteObjectRequest request = (SimpleDeleteObjectRequest)base.Clone();
            request.DN = this.DN;
            this.Controls.CopyTo(request.Controls);
            return request;
        }

        /// <summary>
        /// DebuggerBrowsable(Never) hides the backing fields from debugger windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
    }

    internal class SimpleDeleteObjectResponse : DeleteObjectResponse
    {
        public SimpleDeleteObjectResponse()
        {
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Requires a SimpleDeleteObjectResponse target, or the cast throws InvalidCastException.
        /// Controls are appended to whatever the target already holds.
        /// </summary>
        public override void CopyTo(Response response)
        {
            SimpleDeleteObjectResponse simpleResponse = (SimpleDeleteObjectResponse)response;
            this.Controls.CopyTo(simpleResponse.Controls);
        }

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
    }
}
