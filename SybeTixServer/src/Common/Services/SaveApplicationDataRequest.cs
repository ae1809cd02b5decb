/*
 * Saves one ApplicationData object, which stays null until a caller sets it. The request owns a
 * single response returned by GetResponse and Response. Create gets an instance from
 * Request.Create by the same type name and casts it.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services {
    public class SaveApplicationDataRequest : Request {
        internal SaveApplicationDataRequest()
            : base("SaveApplicationData") {
        }
        protected override Response GetResponse() {
            return _response;
        }

        public SaveApplicationDataResponse Response {
            get { return _response; }
        }

        public new static SaveApplicationDataRequest Create() {
            return (SaveApplicationDataRequest)Request.Create("SaveApplicationData");
        }

        public ApplicationData ApplicationData {
            get { return _applicationData; }
            set { _applicationData = value; }
        }

        #region private
        private ApplicationData _applicationData = null;
        private SaveApplicationDataResponse _response = new SaveApplicationDataResponse();
        #endregion
    }
}
