namespace SybeTixServer
{
	#region Class HomeDirectoryAccess

	/// <summary>
	/// Indicates the level of access enabled for a user to the home directory assigned to their account / mailbox.
	/// </summary>
	public enum HomeDirectoryAccess
	{
		/// <summary>
		/// None is zero, so it is the default for an unset value.
		/// </summary>
		None = 0,
		Change = 1,
		Full = 2,
	}

	#endregion
}
