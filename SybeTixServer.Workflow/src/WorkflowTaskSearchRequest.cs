/*
 * Workflow task search request made through the Request factory. It owns a typed
 * WorkflowTaskSearchResponse, handed to the base class by GetResponse, and adds an
 * IncludeOperations flag that stays false unless set.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class WorkflowTaskSearchRequest : WorkflowObjectSearchRequest
	{
		internal WorkflowTaskSearchRequest () : base ("WorkflowTaskSearch")
		{
		}


		protected override Response GetResponse()
		{
			return _response;
		}


		public WorkflowTaskSearchResponse Response
		{
			get
			{
				return _response;
			}
		}


		public new static WorkflowTaskSearchRequest Create()
		{
			return (WorkflowTaskSearchRequest) Request.Create ("WorkflowTaskSearch");
		}


		public bool IncludeOperations
		{
			get
			{
				return _includeOperations;
			}

			set
			{
				_includeOperations = value;
			}
		}


		private readonly WorkflowTaskSearchResponse _response = new WorkflowTaskSearchResponse();

		private bool _includeOperations;
	}
}
