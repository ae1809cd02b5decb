/*
 * Compile-time constants for the vendor and product names, the two cmdlet name prefixes and the
 * snap-in name. Being const, their values are copied into any assembly compiled against them.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public class GlobalConstants
    {
        public const string vendorShortName = "Northwind";
        public const string vendorFullName = "Northwind Software, Inc.";
        public const string productShortName = "ArsPowerShellSnapIn";
        public const string productFamilyShortName = "ActiveRoles";
        public const string productFullName = "Northwind ActiveRoles ArsPowerShellSnapIn";
        public const string AdCmdletsShortPrefix = "MELLEZO";
        public const string ArsCmdletsShortPrefix = "QARS";
        public const string snapinName = "SybeTix.ADManagement";
    }
}
