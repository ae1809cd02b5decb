namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    /// <summary>
    /// Sets which endpoint a connection targets. The names match the path prefixes LDAP and GC. ARS
    /// is the third option.
    /// </summary>
    public enum ConnectorType
    {
        LDAP,
        GC,
        ARS,
        // The names the cmdlets give the same three targets.
        Default = LDAP, GlobalCatalog = GC, Proxy = ARS,
    }
}
