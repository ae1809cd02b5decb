using System;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// In-memory move request with the source DN, the target container DN and controls. Both DNs
    /// start empty and never become null.
    /// </summary>
    class SimpleMoveObjectRequest : MoveObjectRequest
    {
        #region Private members

        /// <summary>
        /// Represents the distinguished name of the object to be moved.
        /// </summary>
        private string _dn = string.Empty;

        /// <summary>
        /// Represents the distinguished name of the container where the object is to be moved.
        /// </summary>
        private string _newContainerDN = string.Empty;

        /// <summary>
        /// Represents the collection of controls.
        /// </summary>
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleMoveObjectRequest"/> class.
        /// </summary>
        public SimpleMoveObjectRequest()
            : base(new SimpleMoveObjectResponse())
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the distinguished name of the object to be moved.
        /// </summary>
        public override string DN
        {
            get
            {
                return _dn;
            }
            set
            {
                // Null is rejected, so DN is never null. An empty string is accepted.
                if (value == null)
                    throw new System.ArgumentNullException("value");
                _dn = value;
            }
        }

        /// <summary>
        /// Specifies the distinguished name of the container to which the object is to be moved.
        /// </summary>
        public override string NewContainerDN
        {
            get
            {
                return _newContainerDN;
            }
            set
            {
                // Null is rejected, so NewContainerDN is never null. An empty string is accepted.
                if (value == null)
                    throw new System.ArgumentNullException("value");
                _newContainerDN = value;
            }
        }

        /// <summary>
        /// Specifies the collection of controls for the operation.
        /// </summary>
        public override ArsControlCollection Controls
        {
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
            SimpleMoveObjectRequest clone = (SimpleMoveObjectRequest)base.Clone();
            clone.DN = DN;
            clone.NewContainerDN = NewContainerDN;
            Controls.CopyTo(clone.Controls);
            return clone;
        }

        #endregion
        }
}
