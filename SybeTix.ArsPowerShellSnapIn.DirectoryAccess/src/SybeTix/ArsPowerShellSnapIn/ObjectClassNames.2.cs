/*
 * Constant objectClass names for standard directory classes and for eds-prefixed classes, gathered
 * so callers compare against one spelling.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// Being const, each value is compiled into the code that uses it, so changing one here reaches
    /// other assemblies only after they are rebuilt.
    /// </summary>
    public class ObjectClassNames
    {
        public const string CertificationAuthority = "certificationAuthority";
        public const string CRLDistributionPoint = "cRLDistributionPoint";
        public const string CrossRef = "crossRef";
        public const string User = "user";
        public const string InetOrgPerson = "inetOrgPerson";
        public const string Group = "group";
        public const string Computer = "computer";
        public const string Container = "container";
        public const string PasswordSettingsObject = "msDS-PasswordSettings";
        public const string Domain = "domainDNS";
        public const string EdsTop = "edsTop";
        public const string PasswordSettingsContainer = "msDS-PasswordSettingsContainer";
        public const string ExtendedRight = "controlAccessRight";
        public const string ForeignSecurityPrincipal = "foreignSecurityPrincipal";
        public const string OrganizationalUnit = "organizationalUnit";
        /// <summary>
        /// Several field names differ from their values: Property is propertySchema, ATLink is
        /// edsACE and ActiveDirectory is edsDomainsCollection, so match on the value.
        /// </summary>
        public const string Property = "propertySchema";
        public const string Attribute = "attributeSchema";
        public const string Class = "classSchema";
        public const string ATLink = "edsACE";
        public const string AccessTemplate = "edsAccessTemplate";
        public const string ActiveDirectory = "edsDomainsCollection";
        public const string RequestStorageConfiguration = "edsRequestStorageConfiguration";
        public const string Top = "top";
        public const string WorkflowDefinition = "edsWorkflowDefinition";
    }
}
