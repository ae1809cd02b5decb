/*
 * Abstract base for action requests. It stores an action name, a string-to-string parameter
 * dictionary and an attribute collection. The dictionary and collection are created with the
 * instance and have no setters, so callers fill them in place rather than replacing them.
 */
using System;
using SybeTixServer.Requests;
using System.Collections.Generic;

namespace SybeTixServer.Common.Services {
    public abstract class ExecuteActionRequest : Request {
        public ExecuteActionRequest(string requestType)
            : base(requestType) {
        }

        public String Action { get; set; }

        public Dictionary<String, String> Parameters {
            get { return _parameters; }
        }

        public ArsAttributeCollection Attributes {
            get { return _attributes; }
        }

        #region private
        private Dictionary<String, String> _parameters = new Dictionary<String, String>();
        private ArsAttributeCollection _attributes = new SimpleArsAttributeCollection();
        #endregion
    }
}
