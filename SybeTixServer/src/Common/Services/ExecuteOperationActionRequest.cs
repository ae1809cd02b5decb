/*
 * Runs an action against the operation named by OperationID, inheriting the action, parameters and
 * attributes. One response is created per request and returned by both GetResponse and Response.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class ExecuteOperationActionRequest : ExecuteActionRequest {
        internal ExecuteOperationActionRequest()
            : base("ExecuteOperationAction") {
        }
        protected override Response GetResponse() {
            return _response;
        }

        public ExecuteOperationActionResponse Response {
            get { return _response; }
        }

        /// <summary>
        /// Create passes the same type name as the constructor to Request.Create and casts the
        /// result, so a mismatch between the two strings makes the cast throw.
        /// </summary>
        public new static ExecuteOperationActionRequest Create() {
            return (ExecuteOperationActionRequest)Request.Create("ExecuteOperationAction");
        }

        public String OperationID {
            get { return _operationID; }
            set { _operationID = value; }
        }

        #region private
        private String _operationID;
        private ExecuteOperationActionResponse _response = new ExecuteOperationActionResponse();
        #endregion
    }
}
