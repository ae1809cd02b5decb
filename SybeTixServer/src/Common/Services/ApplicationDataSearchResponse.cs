/*
 * Response to the application data search. It reports the matching request type name and no
 * controls, and carries a collection created once per response that callers fill in place.
 */
namespace SybeTixServer.Common.Services {
    public class ApplicationDataSearchResponse : WorkflowObjectSearchResponse {
        internal ApplicationDataSearchResponse()
        { }

        public override string RequestType {
            get { return "ApplicationDataSearch"; }
        }

        public override ArsControlCollection Controls {
            get { return EmptyArsControlCollection.Instance; }
        }

        public ApplicationDataCollection ApplicationDataCollection {
            get { return _applicationDataCollection; }
        }

        #region private
        private readonly ApplicationDataCollection _applicationDataCollection = new ApplicationDataCollection();
        #endregion
    }
}
