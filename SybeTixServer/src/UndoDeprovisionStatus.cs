namespace SybeTixServer
{
	/// <summary>
	/// Specifies status of undeprovision performed by ARS when it receives the corresponding request.
	/// </summary>
	public enum UndoDeprovisionStatus
	{
		/// <summary>
		/// Specifies an unspecified value.
		/// </summary>
		Undefined,
		/// <summary>
		/// Values are implicit (Ok 1, WithErrors 2), so reordering changes them.
		/// </summary>
		Ok,
		WithErrors,
	}
}
