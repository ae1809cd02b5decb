/*
 * Typed result of an application data search. It reports the same request type name as its request
 * and exposes one collection, created with the response, that results are added to.
 */
namespace SybeTixServer.Workflow
{
	public class ApplicationDataSearchResponse : WorkflowObjectSearchResponse
	{
		public override string RequestType
		{
			get
			{
				return "ApplicationDataSearch";
			}
		}


		public ApplicationDataCollection ApplicationDataCollection
		{
			get
			{
				return _applicationDataCollection;
			}
		}


		internal ApplicationDataSearchResponse ()
		{
		}


		private readonly ApplicationDataCollection _applicationDataCollection =
			new ApplicationDataCollection ();
	}
}
