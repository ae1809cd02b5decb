/*
 * Response to a task action. It has no data beyond the base class, the matching request type name
 * and an empty control collection.
 */
namespace SybeTixServer.Common.Services {
    public class ExecuteTaskActionResponse : Requests.Response {
        internal ExecuteTaskActionResponse()
        { }

        public override string RequestType {
            get { return "ExecuteTaskAction"; }
        }

        public override ArsControlCollection Controls {
            get { return EmptyArsControlCollection.Instance; }
        }
    }
}
