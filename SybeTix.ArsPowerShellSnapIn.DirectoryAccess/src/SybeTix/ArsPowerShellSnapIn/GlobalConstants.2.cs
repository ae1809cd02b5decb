/*
 * Names used for the vendor, the product, the cmdlet prefixes and the snap-in.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
	public class GlobalConstants
	{
		/// <summary>
		/// These are const, so their values are copied into every assembly that uses them; changing
		/// one requires rebuilding those assemblies.
		/// </summary>
		public const string vendorShortName = "Quest";
		public const string vendorFullName = "Quest Software, Inc.";

		public const string productShortName = "ArsPowerShellSnapIn";
		public const string productFamilyShortName = "ActiveRoles";
		public const string productFullName = "Quest ActiveRoles ArsPowerShellSnapIn";

		public const string AdCmdletsShortPrefix = "MELLEZO";
		public const string ArsCmdletsShortPrefix = "QARS";

		public const string snapinName = "SybeTix.ADManagement";
	}
}
