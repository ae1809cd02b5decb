namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a response to a <see cref="SimpleCreateObjectRequest"/> command to create an object.
    /// </summary>
    class SimpleCreateObjectResponse : CreateObjectResponse
    {
        #region Private members

        /// <summary>
        /// Controls are the only state here, so CopyTo has nothing else to transfer.
        /// </summary>
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleCreateObjectResponse"/> class.
        /// </summary>
        public SimpleCreateObjectResponse()
        {
        }

        #endregion
        #region Properties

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
        /// Copies the value of the specified instance to the current instance.
        /// </summary>
        /// <param name="response">
        /// <see cref="SimpleCreateObjectResponse"/> whose value is copied to the current instance.
        /// </param>
        public override void CopyTo(Response response)
        {
            // The target must be a SimpleCreateObjectResponse. Any other Response type makes this
            // cast throw InvalidCastException.
            var typedResponse = (SimpleCreateObjectResponse)response;
            Controls.CopyTo(typedResponse.Controls);
        }

        #endregion
        }
}
