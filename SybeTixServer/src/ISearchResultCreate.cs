namespace SybeTixServer
{
	#region Interface ISearchResultCreate

	/// <summary>
	/// Interface for object able to create SearchResult.
	/// </summary>
	public interface ISearchResultCreate
	{
		/// <summary>
		/// Creates SearchResult.
		/// </summary>
		/// <returns>Created result.</returns>
		SearchResult Create();
	}

	#endregion
}
