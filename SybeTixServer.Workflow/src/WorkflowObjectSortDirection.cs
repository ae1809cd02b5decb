namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Defines sort direction for workflow object search results.
	/// </summary>
	public enum WorkflowObjectSortDirection
	{
        /// <summary>
        /// Ascending order.
        /// </summary>
		Ascending,

        /// <summary>
        /// Descending order.
        /// </summary>
		Descending
	}
}
