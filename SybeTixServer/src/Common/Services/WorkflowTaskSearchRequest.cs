using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services
{
    public class WorkflowTaskSearchRequest : WorkflowObjectSearchRequest
    {
        internal WorkflowTaskSearchRequest() : base("WorkflowTaskSearch") { }

        /// <summary>
        /// Hands the base class the single response instance this request owns, so results land in
        /// the object exposed by Response.
        /// </summary>
        protected override Response GetResponse() { return _response; }

        public WorkflowTaskSearchResponse Response { get { return _response; } }

        /// <summary>
        /// Goes through the shared Request factory by request type name and casts the result, so
        /// the factory must map "WorkflowTaskSearch" to this class or the cast throws.
        /// </summary>
        new public static WorkflowTaskSearchRequest Create() { return (WorkflowTaskSearchRequest) Request.Create("WorkflowTaskSearch"); }

        /// <summary>
        /// Specifies whether the search operation should include the Operation objects
        /// that are relevant to the Task objects in the search results
        /// </summary>
        public bool IncludeOperations
        {
            get { return _includeOperations; }
            set { _includeOperations = value; }
        }


        private bool _includeOperations;
        /// <summary>
        /// Created once per request and never replaced, so callers holding the Response reference
        /// always see the current results.
        /// </summary>
        private readonly WorkflowTaskSearchResponse _response = new WorkflowTaskSearchResponse();
    }
}
