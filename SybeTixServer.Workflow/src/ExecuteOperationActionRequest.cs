/*
 * Request to run an action on the operation named by OperationID. It is made through the Request
 * factory and carries its own typed response, which GetResponse hands to the base class.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class ExecuteOperationActionRequest : ExecuteActionRequest
	{
		internal ExecuteOperationActionRequest () : base ("ExecuteOperationAction")
		{
		}


		protected override Response GetResponse()
		{
			return _response;
		}


		public ExecuteOperationActionResponse Response
		{
			get
			{
				return _response;
			}
		}


		public new static ExecuteOperationActionRequest Create()
		{
			// Code outside the assembly must use this instead of the internal constructor; the
			// cast throws InvalidCastException if the factory maps this name to another type.
			return (ExecuteOperationActionRequest) Request.Create ("ExecuteOperationAction");
		}


		public string OperationID
		{
			get
			{
				return _operationID;
			}
			set
			{
				_operationID = value;
			}
		}


		private readonly ExecuteOperationActionResponse _response = new ExecuteOperationActionResponse();

		private string _operationID;
	}
}
