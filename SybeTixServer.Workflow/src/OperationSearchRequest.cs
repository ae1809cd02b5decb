/*
 * Operation search request made through the Request factory. It owns a typed
 * OperationSearchResponse, returned to the base class through a sealed GetResponse, and adds an
 * IncludeTasks flag that defaults to false.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class OperationSearchRequest : WorkflowObjectSearchRequest
	{
		internal OperationSearchRequest () : base ("OperationSearch")
		{
		}


		protected sealed override Response GetResponse()
		{
			return _response;
		}


		public OperationSearchResponse Response
		{
			get
			{
				return _response;
			}
		}


		public new static OperationSearchRequest Create()
		{
			return (OperationSearchRequest) Request.Create ("OperationSearch");
		}


		public bool IncludeTasks
		{
			get
			{
				return _includeTasks;
			}

			set
			{
				_includeTasks = value;
			}
		}


		private readonly OperationSearchResponse _response = new OperationSearchResponse();

		private bool _includeTasks;
	}
}
