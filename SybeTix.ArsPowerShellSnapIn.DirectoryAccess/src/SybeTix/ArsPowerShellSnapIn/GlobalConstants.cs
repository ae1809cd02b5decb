namespace SybeTix.ArsPowerShellSnapIn
{
	public class GlobalConstants
	{
		public const string vendorShortName = "Quest";
		public const string vendorFullName = "Quest Software, Inc.";


		// ShortName must not contain spaces.

		public const string productShortName = "ArsPowerShellSnapIn";
		public const string productFamilyShortName = "ActiveRoles";

		// short prefix for cmdlets must not contain spaces
		public const string AdCmdletsShortPrefix = "MELLEZO";
		/// <summary>
		/// Prefix for administration-service cmdlets. It must not contain spaces either.
		/// </summary>
		public const string ArsCmdletsShortPrefix = "QARS";

		public const string productFullName = "Quest ActiveRoles ArsPowerShellSnapIn";


		/// <summary>
		/// Registration name of the snap-in. It differs from both product names above.
		/// </summary>
		public const string snapinName = "SybeTix.ADManagement";
	}
}
