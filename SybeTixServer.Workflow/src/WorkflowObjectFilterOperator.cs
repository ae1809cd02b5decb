namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Defines the filter comparison operator to search for a workflow object.
	/// </summary>
	public enum WorkflowObjectFilterOperator
	{
        /// <summary>
        /// All conditions to the left of the operator and to the right of the operator must be met.
        /// </summary>
		And,

        /// <summary>
        /// At least one of the conditions to the left of the operator or to the right of the operator must be met.
        /// </summary>
		Or,

        /// <summary>
        /// (Not supported.)
        /// </summary>
		Not,

        /// <summary>
        /// Returns results where a value is equal to another value.
        /// </summary>
        EqualityMatch,

        /// <summary>
        /// (Not supported.)
        /// </summary>
		GreaterOrEqual = 5,

        /// <summary>
        /// (Not supported.)
        /// </summary>
		LessOrEqual = 6,

        /// <summary>
        /// Returns results if the object currently has the attribute.
        /// </summary>
		Present = 7,

        /// <summary>
        /// Returns results if the value of the attribute starts with the search string.
        /// </summary>
		StartsWith = 10,

        /// <summary>
        /// Returns results if the value of the attribute ends with the search string.
        /// </summary>
		EndsWith = 11
  }
}
