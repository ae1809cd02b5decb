namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Provides type of supported modifications passed as command arguments.
    /// </summary>
    public enum ObjectAttributesType
    {
        /// <summary>
        /// Says which of AsHashtable and AsPSObject carries the modifications.
        /// </summary>
        Hashtable,
        PSObject
    }
}
