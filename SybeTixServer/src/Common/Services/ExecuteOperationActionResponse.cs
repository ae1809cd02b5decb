/*
 * Response to an operation action. It carries no data of its own, reports the matching request
 * type name and exposes an empty control collection.
 */
namespace SybeTixServer.Common.Services {
    public class ExecuteOperationActionResponse : Requests.Response {
        internal ExecuteOperationActionResponse()
        { }

        public override string RequestType {
            get { return "ExecuteOperationAction"; }
        }

        public override ArsControlCollection Controls {
            get { return EmptyArsControlCollection.Instance; }
        }
    }
}
