/*
 * Holds fixed names: the rootDSE entry and two DN fragments ending in CN=Configuration.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public static class WellKnown
    {
        public const string rootDSE = "rootDSE";
        public const string AccessTemplates = "CN=Access Templates,CN=Configuration";
        public const string ATLinks = "CN=AT Links,CN=Configuration";
    }
}
