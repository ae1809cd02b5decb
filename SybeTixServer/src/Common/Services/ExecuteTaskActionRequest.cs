/*
 * Runs an action against the task named by TaskID, in the same way as the operation variant.
 * GetResponse is sealed here, so subclasses cannot change which response object it returns.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class ExecuteTaskActionRequest : ExecuteActionRequest {
        internal ExecuteTaskActionRequest()
            : base("ExecuteTaskAction") {
        }
        protected sealed override Response GetResponse() {
            return _response;
        }

        public ExecuteTaskActionResponse Response {
            get { return _response; }
        }

        public new static ExecuteTaskActionRequest Create() {
            return (ExecuteTaskActionRequest)Request.Create("ExecuteTaskAction");
        }

        public String TaskID {
            get { return _taskID; }
            set { _taskID = value; }
        }

        #region private
        private String _taskID;
        private ExecuteTaskActionResponse _response = new ExecuteTaskActionResponse();
        #endregion
    }
}
