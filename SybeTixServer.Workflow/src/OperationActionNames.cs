namespace SybeTixServer.Workflow
{
    /// <summary>
    /// Defines the names of the operation actions.
    /// </summary>
    public static class OperationActionNames
    {
        /// <summary>
        /// Cancels the operation.
        /// </summary>
        public const string Cancel = "Cancel";
    }
}
