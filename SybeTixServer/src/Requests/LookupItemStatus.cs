using System;

namespace SybeTixServer.Requests
{
	/// <summary>
	/// Indicates the result of attempt to look up a resource.
	/// </summary>
	public enum LookupItemStatus
	{
		/// <summary>
		/// Unspecified status.
		/// </summary>
		Unspecified = 0,
		/// <summary>
		/// Object was found.
		/// </summary>
		Found = 1,
		/// <summary>
		/// Object was not found.
		/// </summary>
		NotFound = 2,
		/// <summary>
		/// Object was not found because of an error.
		/// </summary>
		Failed = 3,
		/// <summary>
		/// Object was not found, but wasn't looked up.
		/// </summary>
		NotFoundCached = 4
	}
}
