namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// Provides product-wide constant values.
    /// </summary>
    public class GlobalConstants
    {
        /// <summary>
        /// Short vendor name.
        /// </summary>
        public const string vendorShortName = "Quest";

        /// <summary>
        /// Full vendor name.
        /// </summary>
        public const string vendorFullName = "Quest Software, Inc.";

        /// <summary>
        /// Short product name.
        /// </summary>
        public const string productShortName = "ArsPowerShellSnapIn";

        /// <summary>
        /// Short product family name.
        /// </summary>
        public const string productFamilyShortName = "ActiveRoles";

        /// <summary>
        /// Full product name.
        /// </summary>
        public const string productFullName = "Quest ActiveRoles ArsPowerShellSnapIn";

        /// <summary>
        /// Noun prefix for directory cmdlets.
        /// </summary>
        public const string AdCmdletsShortPrefix = "MELLEZO";

        /// <summary>
        /// Noun prefix for administration service cmdlets.
        /// </summary>
        public const string ArsCmdletsShortPrefix = "QARS";

        /// <summary>
        /// Name of the snap-in.
        /// </summary>
        public const string snapinName = "SybeTix.ADManagement";
    }
}
