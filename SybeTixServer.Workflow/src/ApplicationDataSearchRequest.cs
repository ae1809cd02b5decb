/*
 * Describes a search for application data. It is created through the shared Request factory under
 * the type name ApplicationDataSearch, and it owns the typed response that GetResponse hands to
 * the base class.
 */
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class ApplicationDataSearchRequest : WorkflowObjectSearchRequest
	{
		internal ApplicationDataSearchRequest () : base ("ApplicationDataSearch")
		{
		}


		protected override Response GetResponse()
		{
			return _response;
		}


		public ApplicationDataSearchResponse Response
		{
			get
			{
				return _response;
			}
		}


		public static new ApplicationDataSearchRequest Create()
		{
			// The cast throws InvalidCastException if the factory returns some other Request type
			// for this name.
			return (ApplicationDataSearchRequest) Request.Create ("ApplicationDataSearch");
		}


		private readonly ApplicationDataSearchResponse _response = new ApplicationDataSearchResponse ();
	}
}
