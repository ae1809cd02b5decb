/*
 * Keeps only a control collection for a search reply. CopyTo passes those controls into another
 * SimpleSearchResponse.
 */
using System.Collections.Generic;

namespace SybeTixServer.Requests
{
    class SimpleSearchResponse : SearchResponse
    {
        #region Private members

        private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

        #endregion
        #region Initialization

        public SimpleSearchResponse()
        {
        }

        #endregion
        #region Properties

        public override ArsControlCollection Controls
        {
            get { return _controls; }
        }

        #endregion
        #region Methods

        public override void CopyTo(Response response)
        {
            // Any other Response type fails this cast with InvalidCastException.
            var typedResponse = (SimpleSearchResponse)response;
            Controls.CopyTo(typedResponse.Controls);
        }

        #endregion
        }
}
