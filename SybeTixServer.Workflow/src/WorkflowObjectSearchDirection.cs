namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Defines search direction for workflow object requests.
	/// </summary>
	public enum WorkflowObjectSearchDirection
	{
        /// <summary>
        /// The next page of the search results is required.
        /// </summary>
		NextPage,

        /// <summary>
        /// The previous page of search results is required.
        /// </summary>
		PreviousPage
	}
}
