/*
 * Response for an operation action that adds no data and only reports the matching request type
 * name.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class ExecuteOperationActionResponse : Response
	{
		public override string RequestType
		{
			get
			{
				return "ExecuteOperationAction";
			}
		}


		internal ExecuteOperationActionResponse ()
		{
		}
	}
}
