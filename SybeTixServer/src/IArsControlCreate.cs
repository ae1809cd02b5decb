namespace SybeTixServer
{
	#region Interface IArsControlCreate

	/// <summary>
	/// Interface for object able to create ArsControl by name.
	/// </summary>
	public interface IArsControlCreate
	{
		/// <summary>
		/// Creates ArsControl by name.
		/// </summary>
		/// <param name="name">Control name.</param>
		/// <returns>Created control.</returns>
		ArsControl Create(string name);
	}

	#endregion
}
