namespace SybeTixServer.Requests
{
	#region Interface IRequestFilter

	/// <summary>
	/// Interface for objects evaluating whether a request conforms to certain conditions.
	/// </summary>
	public interface IRequestFilter
	{
		/// <summary>
		/// Returns true when the request meets this filter's conditions.
		/// </summary>
		bool Evaluate(Request request);
	}

	#endregion
}
