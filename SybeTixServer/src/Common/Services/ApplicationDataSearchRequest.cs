/*
 * Searches application data. The base class receives the fixed type name "ApplicationDataSearch".
 * One response object is created with each request and returned by both GetResponse and the typed
 * Response property.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class ApplicationDataSearchRequest : WorkflowObjectSearchRequest {
        internal ApplicationDataSearchRequest()
            : base("ApplicationDataSearch") {
        }
        protected override Response GetResponse() {
            return _response;
        }

        public ApplicationDataSearchResponse Response {
            get { return _response; }
        }

        /// <summary>
        /// Asks Request.Create for the same type name given to the constructor and casts the
        /// result, so the two strings must stay identical or the cast throws.
        /// </summary>
        public new static ApplicationDataSearchRequest Create() {
            return (ApplicationDataSearchRequest)Request.Create("ApplicationDataSearch");
        }

        #region private
        private ApplicationDataSearchResponse _response = new ApplicationDataSearchResponse();
        #endregion
    }
}
