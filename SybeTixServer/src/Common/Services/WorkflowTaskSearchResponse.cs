using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services
{
    public class WorkflowTaskSearchResponse : WorkflowObjectSearchResponse
    {
        internal WorkflowTaskSearchResponse() { }

        /// <summary>
        /// Must match the name this request passes to its base constructor so the response pairs
        /// with its request.
        /// </summary>
        public override string RequestType { get { return "WorkflowTaskSearch"; } }

        /// <summary>
        /// Contains task lookup results
        /// </summary>
        public TaskCollection Tasks { get { return _tasks; } }

        /// <summary>
        /// Contains operations that are relevant to the Task objects found by the search operation
        /// </summary>
        public OperationCollection RelatedOperations { get { return _operations; } }

        /// <summary>
        /// Establises links between Operation objects and Task objects
        /// </summary>
        public void BuildOperationTaskLinks() { OperationSearchResponse.InternalBuildLinks(_operations, _tasks); }


        /// <summary>
        /// This response never carries controls and always returns the shared empty collection.
        /// </summary>
        public override ArsControlCollection Controls { get { return EmptyArsControlCollection.Instance; } }


        private readonly TaskCollection _tasks = new TaskCollection();
        private readonly OperationCollection _operations = new OperationCollection();
    }
}
