/*
 * Exposes the root entry of a directory server as read-only values: naming contexts, server names,
 * the current time, the highest committed USN, sync and catalog readiness, supported features, and
 * a long list of configuration DNs. IRootDSEFactory builds one from an IObjectCache.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IRootDSE
    {
        string ConfigurationNamingContext { get; }
        DateTime CurrentTime { get; }
        string DefaultNamingContext { get; }
        string DnsHostName { get; }
        /// <summary>
        /// The domain controller, domain and forest levels share the AdOperationMode enum, whose
        /// Unknown member is 5.
        /// </summary>
        AdOperationMode DomainControllerFunctionality { get; }
        AdOperationMode DomainFunctionality { get; }
        string DsServiceName { get; }
        AdOperationMode ForestFunctionality { get; }
        long HighestCommitedUSN { get; }
        bool IsGlobalCatalogReady { get; }
        bool IsSynchronized { get; }
        string LdapServiceName { get; }
        string[] NamingContexts { get; }
        string RootDomainNamingContext { get; }
        string SchemaNamingContext { get; }
        string ServerName { get; }
        string SubschemaSubentry { get; }
        /// <summary>
        /// Supported capabilities, controls, LDAP policies, LDAP versions and SASL mechanisms come
        /// as string arrays, with one entry per value.
        /// </summary>
        string[] SupportedCapabilities { get; }
        string[] SupportedControl { get; }
        string[] SupportedLDAPPolicies { get; }
        string[] SupportedLDAPVersion { get; }
        string[] SupportedSASLMechanisms { get; }
        /// <summary>
        /// The Edsa and Edsva members are mostly DN strings; the exceptions are two language
        /// strings, a client context Guid and three bool flags.
        /// </summary>
        string EdsaActiveDirectoryDN { get; }
        string EdsaADAMDN { get; }
        string EdsaClientSessionDN { get; }
        string EdsaEDMConfigurationDN { get; }
        string EdsaGroupPolicyNamingContext { get; }
        string EdsaLicenseInfoDN { get; }
        string EdsaRPODN { get; }
        string EdsaVersionInfoDN { get; }
        string EdsvaAdministrationServicesDN { get; }
        string EdsvaApplicationsDN { get; }
        string EdsvaApprovalRulesDN { get; }
        string EdsvaArsLanguage { get; }
        string EdsvaArsLanguageEnglishName { get; }
        Guid EdsvaClientContextGUID { get; }
        string EdsvaConfigurationDatabasesDN { get; }
        string EdsvaCurrentServiceObjectDN { get; }
        string EdsvaDefaultMailConfigurationDN { get; }
        string EdsvaDisplaySpecifiersDN { get; }
        string EdsvaDSMLProviderConfigurationDN { get; }
        string EdsvaEDMDisplaySpecifiersDN { get; }
        string EdsvaExtendedRightsDN { get; }
        bool EdsvaIsADLDSFunctionalityEnabled { get; }
        bool EdsvaIsGPFunctionalityEnabled { get; }
        bool EdsvaIsSSFunctionalityEnabled { get; }
        string EdsvaMailConfigurationDN { get; }
        string EdsvaManagedUnitsDN { get; }
        string EdsvaMHRPODN { get; }
        string EdsvaPolicyCheckConfigurationDN { get; }
        string EdsvaRequestStorageConfigurationDN { get; }
        string EdsvaScheduledTasksDN { get; }
        string EdsvaSecuritySyncJobsDN { get; }
        string EdsvaWellKnownSecurityPrincipalsContainerDN { get; }

        /// <summary>
        /// WorkflowDefinitionsDN is a DN like the Edsa and Edsva members, but without their prefix.
        /// </summary>
        string WorkflowDefinitionsDN { get; }
    }
}
