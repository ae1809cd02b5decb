using System;
using System.Diagnostics;
using System.ComponentModel;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a request to delete an object or container object.
    /// </summary>
    class SimpleDeleteObjectRequest : DeleteObjectRequest
    {
        #region Private members

        /// <summary>
        /// Represents the distinguished name of the object to be deleted.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dn = string.Empty;

        /// <summary>
        /// Represents the collection of controls.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleDeleteObjectRequest"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SimpleDeleteObjectRequest()
            : base(new SimpleDeleteObjectResponse())
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the distinguished name of the object to be deleted.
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
                    throw new ArgumentNullException("dn");
                _dn = value;
            }
        }

        /// <summary>
        /// Specifies the collection of controls for the operation.
        /// </summary>
        public override ArsControlCollection Controls
        {
            // Only the DN and these controls make up a delete request. It has no attribute
            // collection.
            get { return _controls; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Creates a copy of the request.
        /// </summary>
        public override Request Clone()
        {
            // If base.Clone returns any other type, this cast throws InvalidCastException.
            var clone = (SimpleDeleteObjectRequest)base.Clone();
            clone.DN = DN;
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion
        }
}
