/*
 * Default and Ldap both equal 0, so the default value means Ldap.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public enum WildcardMode
    {
        Default = 0,
        Ldap = 0,
        PowerShell = 1,
        Auto = 2
    }
}
