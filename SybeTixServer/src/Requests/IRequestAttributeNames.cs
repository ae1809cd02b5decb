namespace SybeTixServer.Requests
{
	#region Interface IRequestAttributeNames

	/// <summary>
	/// Provides information about directory schema names from namespaces accessed by request.
	/// </summary>
	public interface IRequestAttributeNames
	{
		#region Properties

		/// <summary>
		/// Get-only; implementers expose the collection and callers cannot replace it.
		/// </summary>
		ArsAttributeNameCollection AttributeNames
		{
			get;
		}

		#endregion
	}

	#endregion
}
