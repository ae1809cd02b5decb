/*
 * SimpleCreateObjectRequest.cs - defines a request to create a directory object.
 */

using System;
using System.Diagnostics;
using System.ComponentModel;

namespace SybeTixServer.Requests
{
    using SybeTixServer.XmlObjects;

    /// <summary>
    /// Sealed request for creating an object. It carries a DN and attribute values, and the base is
    /// given a fresh response per instance.
    /// </summary>
    public sealed class SimpleCreateObjectRequest : CreateObjectRequest
    {
        /// <summary>
        /// EditorBrowsable(Never) hides this public constructor from editor completion lists, but
        /// it stays callable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleCreateObjectRequest()
            : base(new SimpleCreateObjectResponse())
        {
        }

        /// <summary>
        /// The empty-string default and the null check together guarantee DN is never null.
        /// </summary>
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

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        public override ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// Clone reassigns DN through the setter, then appends into the copy's own collections.
        /// SimpleArsAttributeCollection.CopyTo adds a clone of each attribute, so the two requests
        /// do not share attribute objects.
        /// </summary>
        public override Request Clone()
        {
            SimpleCreateObjectRequest request = (SimpleCreateObjectRequest)base.Clone();
            request.DN = this.DN;
            this.Attributes.CopyTo(request.Attributes);
            this.Controls.CopyTo(request.Controls);
            return request;
        }

        /// <summary>
        /// DebuggerBrowsable(Never) keeps these backing fields out of debugger variable windows, so
        /// only the properties show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = String.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
    }

    internal class SimpleCreateObjectResponse : CreateObjectResponse
    {
        public SimpleCreateObjectResponse()
        {
        }

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Throws InvalidCastException for any other response type. It appends controls and does
        /// not clear the target's existing ones.
        /// </summary>
        public override void CopyTo(Response response)
        {
            SimpleCreateObjectResponse simpleResponse = (SimpleCreateObjectResponse)response;
            this.Controls.CopyTo(simpleResponse.Controls);
        }

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();
    }
}
