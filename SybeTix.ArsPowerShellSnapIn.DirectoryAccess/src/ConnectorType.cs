/*
 * Enumerates three connector kinds; the values count from zero, so LDAP is 0, GC 1 and ARS 2.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public enum ConnectorType
    {
        LDAP,
        GC,
        ARS
    }
}
