using System;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a response to the <see cref="GetAttributesRequest"/> command.
    /// </summary>
    class SimpleGetAttributesResponse : GetAttributesResponse
    {
        #region Private members
        /// <summary>
        /// Keyed by attribute name, ignoring case, so each attribute appears once in a response.
        /// </summary>
        private readonly SimpleArsAttributeCollection _attributes
            = new SimpleArsAttributeCollection();

        private readonly SimpleArsControlCollection _controls
            = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the SimpleGetAttributesResponse class.
        /// </summary>
        public SimpleGetAttributesResponse()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Specifies the collection of object attributes.
        /// </summary>
        public override ArsAttributeCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// Specifies the object's controls.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Copies the value of the specified instance to the current instance.
        /// </summary>
        /// <param name="response">
        /// <see cref="SimpleGetAttributesResponse"/> whose value is copied to the current instance.
        /// </param>
        public override void CopyTo(Response response)
        {
            // The target must be a SimpleGetAttributesResponse. Any other Response type makes this
            // cast throw InvalidCastException.
            var typedResponse = (SimpleGetAttributesResponse)response;
            // Attributes are cloned into the target. Target attributes with the same name are
            // replaced, and all others are kept.
            Attributes.CopyTo(typedResponse.Attributes);
            Controls.CopyTo(typedResponse.Controls);
        }
        #endregion
        }
}
