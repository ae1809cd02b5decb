namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI
{
    /// <summary>
    /// Defines type of a certificate store.
    /// </summary>
    public enum StoreType
    {
        /// <summary>
        /// Kinds of store a StoreConfig can describe, from local stores to directory objects and
        /// certificate objects.
        /// </summary>
        LocalStore,
        ADObject,
        NativeCertificate,
        Certificate
    }
}
