/*
 * Abstract base for search responses that return one page at a time. It holds a cookie and a flag
 * marking the last page, which stay null and false until set.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public abstract class WorkflowObjectSearchResponse : Response {
        public string Cookie {
            get { return _cookie; }
            set { _cookie = value; }
        }

        public bool LastPage {
            get { return _lastPage; }
            set { _lastPage = value; }
        }

        #region private
        private String _cookie;
        private bool _lastPage;
        #endregion
    }
}
