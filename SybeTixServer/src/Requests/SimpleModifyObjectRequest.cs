using System;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a request to modify an object.
    /// </summary>
    class SimpleModifyObjectRequest : ModifyObjectRequest
    {
        #region Private members
        /// <summary>
        /// Represents the distinguished name of the modified object.
        /// </summary>
        private string _dn = string.Empty;

        /// <summary>
        /// Represents the collection of controls.
        /// </summary>
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        /// <summary>
        /// Represents the collection of attributes.
        /// </summary>
        private readonly SimpleArsAttributeCollection _attributes = new SimpleArsAttributeCollection();

        /// <summary>
        /// Represents the object's new RDN.
        /// </summary>
        private string _newRdn = string.Empty;

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleModifyObjectRequest"/> class.
        /// </summary>
        public SimpleModifyObjectRequest()
            : base(new SimpleModifyObjectResponse())
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the distinguished name of the object.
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
        /// Specifies the object's new RDN.
        /// </summary>
        public override string NewRdn
        {
            get
            {
                return _newRdn;
            }
            set
            {
                // Null is rejected here too, so NewRdn is never null. It also starts as an empty
                // string.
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
            // Keyed by attribute name, ignoring case, so adding an attribute twice keeps only the
            // last value.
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
            var clone = (SimpleModifyObjectRequest)base.Clone();
            clone.DN = DN;
            clone.NewRdn = NewRdn;
            // Attributes are cloned into the copy's own collection, so changes to the copy's
            // attributes do not reach this request.
            Attributes.CopyTo(clone.Attributes);
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion

        #region Override helper methods

        #endregion

        }
}
