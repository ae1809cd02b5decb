namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a response to the <see cref="MoveObjectRequest"/> command to move an object.
    /// </summary>
    class SimpleMoveObjectResponse : MoveObjectResponse
    {
        #region Private members
        /// <summary>
        /// Controls are the only state here, so CopyTo has nothing else to transfer.
        /// </summary>
        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleMoveObjectResponse"/> class.
        /// </summary>
        public SimpleMoveObjectResponse()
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
        /// <see cref="SimpleMoveObjectResponse"/> whose value is copied to the current instance.
        /// </param>
        public override void CopyTo(Response response)
        {
            // The target must be a SimpleMoveObjectResponse. Any other Response type makes this
            // cast throw InvalidCastException.
            var typedResponse = (SimpleMoveObjectResponse)response;
            Controls.CopyTo(typedResponse.Controls);
        }

        #endregion
        }
}
