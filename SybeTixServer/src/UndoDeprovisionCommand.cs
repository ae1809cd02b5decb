namespace SybeTixServer
{
	/// <summary>
	/// Specifies the undeprovision operation that ARS should perform when it receives the corresponding request.
	/// </summary>
	public enum UndoDeprovisionCommand
	{
		/// <summary>
		/// Specifies an unspecified value.
		/// </summary>
		Undefined,

		/// <summary>
		/// Instructs ARS to perform the operation and report that it has been executed successfully.
		/// </summary>
		Execute,

		/// <summary>
		/// Instructs ARS to only report what operations it would perform if the operation was actually executed.
		/// </summary>
		ShowReport,
	}
}
