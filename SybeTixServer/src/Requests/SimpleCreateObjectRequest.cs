using System;
using System.Diagnostics;
using System.ComponentModel;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a request to create an object in an Active Directory container.
    /// </summary>
    public sealed class SimpleCreateObjectRequest : CreateObjectRequest
    {
        #region Private members

        /// <summary>
        /// Represents the distinguished name of the container.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = string.Empty;

        /// <summary>
        /// Represents the collection of controls.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        /// <summary>
        /// Represents the collection of attributes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCreateObjectRequest"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleCreateObjectRequest()
            : base(new SimpleCreateObjectResponse())
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the distinguished name of the container.
        /// </summary>
        public override string DN
        {
            get
            {
                return _dn;
            }
            set
            {
                // Null is rejected, so DN is never null. It starts as an empty string, which is
                // accepted.
                if (value == null)
                    throw new ArgumentNullException("value");
                _dn = value;
            }
        }

        /// <summary>
        /// Specifies the collection of controls for the operation.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        /// <summary>
        /// Specifies the collection of attributes for the new object.
        /// </summary>
        public override ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Creates a copy of the request.
        /// </summary>
        public override Request Clone()
        {
            // If base.Clone returns any other type, this cast throws InvalidCastException.
            var clone = (SimpleCreateObjectRequest)base.Clone();
            clone.DN = DN;
            // Attributes are cloned into the copy's own collection, so changes to the copy's
            // attributes do not reach this request. Same-named entries already in the copy are
            // replaced.
            Attributes.CopyTo(clone.Attributes);
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion
        }
}
