/*
 * Operation search request. It adds an IncludeTasks flag, false by default, to the shared search
 * settings, and owns one OperationSearchResponse. Create casts the factory result for the same
 * type name.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class OperationSearchRequest : WorkflowObjectSearchRequest {
        internal OperationSearchRequest()
            : base("OperationSearch") {
        }
        protected sealed override Response GetResponse() {
            return _response;
        }

        public OperationSearchResponse Response {
            get { return _response; }
        }

        public new static OperationSearchRequest Create() {
            return (OperationSearchRequest)Request.Create("OperationSearch");
        }

        public bool IncludeTasks {
            get { return _includeTasks; }
            set { _includeTasks = value; }
        }

        #region private
        private bool _includeTasks = false;
        private OperationSearchResponse _response = new OperationSearchResponse();
        #endregion
    }
}
