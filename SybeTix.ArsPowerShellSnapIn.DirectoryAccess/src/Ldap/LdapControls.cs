/*
 * LDAP control OIDs as dotted strings, the form DirectoryControl takes.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    public static class LdapControls
    {
        public const string ReturnRecycledObjects = "1.2.840.113556.1.4.2064";
    }
}
