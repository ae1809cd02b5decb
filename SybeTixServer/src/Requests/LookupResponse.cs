using System;

namespace SybeTixServer.Requests
{
    /// <summary>
    /// Represents a response to the <see cref="LookupRequest"/> request.
    /// </summary>
    public class LookupResponse : Response
    {
        #region Private members

        private readonly LookupItemCollection _results = new LookupItemCollection();

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupResponse"/> class.
        /// </summary>
        public LookupResponse()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Specifies the collection of results returned by the server in response to the request.
        /// </summary>
        public LookupItemCollection Results
        {
            get { return _results; }
        }

        /// <summary>
        /// Specifies the collection of controls for the operation.
        /// </summary>
        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        #endregion

        #region Override Methods

        public override string RequestType
        {
            // This is the same "Lookup" name that LookupRequest passes to its base constructor and
            // to Request.Create.
            get { return "Lookup"; }
        }

        /// <summary>
        /// Copies the value of the specified instance to the current instance.
        /// </summary>
        /// <param name="response"><see cref="LookupResponse"/> whose value is copied to the current instance.</param>
        public override void CopyTo(Response response)
        {
            // The target must be a LookupResponse. Any other Response type makes this cast throw
            // InvalidCastException.
            var typedResponse = (LookupResponse)response;
            Controls.CopyTo(typedResponse.Controls);
            foreach (var item in Results)
            {
                // Each result is cloned and added after the target's existing results, so results
                // already in the target are kept.
                typedResponse.Results.Add(item.Clone());
            }
        }

        #endregion
        }
}
