/*
 * Task counterpart of the operation action request: it names the target task through TaskID and
 * returns its own typed response.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class ExecuteTaskActionRequest : ExecuteActionRequest
	{
		internal ExecuteTaskActionRequest () : base ("ExecuteTaskAction")
		{
		}


		/// <summary>
		/// Sealed, so subclasses cannot swap the response object that the base Request sees.
		/// </summary>
		protected sealed override Response GetResponse()
		{
			return _response;
		}


		public ExecuteTaskActionResponse Response
		{
			get
			{
				return _response;
			}
		}


		public new static ExecuteTaskActionRequest Create()
		{
			return (ExecuteTaskActionRequest) Request.Create ("ExecuteTaskAction");
		}


		public string TaskID
		{
			get
			{
				return _taskID;
			}
			set
			{
				_taskID = value;
			}
		}


		private ExecuteTaskActionResponse _response = new ExecuteTaskActionResponse();

		private string _taskID;
	}
}
