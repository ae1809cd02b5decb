/*
 * Presents the LDAP rootDSE entry as typed properties: standard attributes first, then a region of
 * service-specific Edsa and Edsva attributes. Most values are DN strings; multi-valued attributes
 * are string arrays, functional levels use AdOperationMode, the committed USN is a 64-bit integer,
 * and the client context is a Guid. All members are read-only.
 */
using System;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IRootDSE
    {
        string ConfigurationNamingContext { get; }

        /// <summary>
        /// CurrentTime reports the server's clock rather than the local one.
        /// </summary>
        DateTime CurrentTime { get; }

        string DefaultNamingContext { get; }

        string DnsHostName { get; }

        /// <summary>
        /// Domain controller, domain and forest levels share the AdOperationMode type, so they can
        /// be compared directly.
        /// </summary>
        AdOperationMode DomainControllerFunctionality { get; }

        AdOperationMode DomainFunctionality { get; }

        string DsServiceName { get; }

        AdOperationMode ForestFunctionality { get; }

        /// <summary>
        /// Int64 is used because update sequence numbers can exceed the 32-bit range.
        /// </summary>
        Int64 HighestCommitedUSN { get; }

        bool IsGlobalCatalogReady { get; }

        bool IsSynchronized { get; }

        string LdapServiceName { get; }

        string[] NamingContexts { get; }

        string RootDomainNamingContext { get; }

        string SchemaNamingContext { get; }

        string ServerName { get; }

        string SubschemaSubentry { get; }

        string[] SupportedCapabilities { get; }

        string[] SupportedControl { get; }

        string[] SupportedLDAPPolicies { get; }

        string[] SupportedLDAPVersion { get; }

        string[] SupportedSASLMechanisms { get; }

        #region Specific ARS Attributes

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

        string EdsvaAttestationReviewsDN { get; }

        /// <summary>
        /// The client context identifier is a Guid, not a string like the DNs around it.
        /// </summary>
        Guid EdsvaClientContextGUID { get; }

        string EdsvaConfigurationDatabasesDN { get; }

        string EdsvaCurrentServiceObjectDN { get; }

        string EdsvaDefaultMailConfigurationDN { get; }

        string EdsvaDisplaySpecifiersDN { get; }

        string EdsvaDSMLProviderConfigurationDN { get; }

        string EdsvaEDMDisplaySpecifiersDN { get; }

        string EdsvaExtendedRightsDN { get; }

        /// <summary>
        /// These three booleans each report whether a named feature set is enabled for the service.
        /// </summary>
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

        #endregion Specific ARS Attributes
    }
}
