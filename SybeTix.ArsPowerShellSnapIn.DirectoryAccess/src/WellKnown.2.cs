/*
 * Holds rootDSE plus two partial DNs that stop at CN=Configuration, with no naming-context suffix.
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
