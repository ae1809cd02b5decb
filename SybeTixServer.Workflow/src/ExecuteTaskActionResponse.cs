/*
 * Response for a task action that carries no data beyond its request type name.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class ExecuteTaskActionResponse : Response
	{
		public override string RequestType
		{
			get
			{
				return "ExecuteTaskAction";
			}
		}


		internal ExecuteTaskActionResponse ()
		{
		}
	}
}
