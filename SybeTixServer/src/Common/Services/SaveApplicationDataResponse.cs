/*
 * Response to saving application data. Besides the request type name and an empty control list, it
 * carries a Guid that stays Guid.Empty until set.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class SaveApplicationDataResponse : Response {
        internal SaveApplicationDataResponse()
        { }

        public override string RequestType {
            get { return "SaveApplicationData"; }
        }

        public override ArsControlCollection Controls {
            get { return EmptyArsControlCollection.Instance; }
        }

        public Guid Guid {
            get { return _guid; }
            set { _guid = value; }
        }

        #region private
        private Guid _guid;
        #endregion
    }
}
