/*
 * Publishes the Edsa- and Edsva-prefixed values of the base class's RootDSE object under public
 * names, each getter returning one RootDSE property unchanged. Most are distinguished-name
 * strings, plus one GUID and three feature flags. Several public names differ from the underlying
 * property names, for example ArsConfigurationDN reads EdsaEDMConfigurationDN and
 * ConfigurationDatabaseDN reads EdsaRPODN, so the mapping must be read here rather than guessed.
 * This class stores nothing; every read goes back to RootDSE, and unlike ADDSRootDSEObject it
 * builds no objects through the output object builder.
 */
namespace SybeTix.ArsPowerShellSnapIn.UI
{
    using System;

    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

    public class ArsRootDSEObject : RootDSEObject
    {
        /// <summary>
        /// Dependencies pass straight to RootDSEObject; no other setup happens here.
        /// </summary>
        public ArsRootDSEObject(
            SybeTix.ArsPowerShellSnapIn.BusinessLogic.IObjectCache objectInfo,
            IRootDSEFactory rootDSEFactory,
            IOutputObjectBuilder objectBuilder) :
            base(objectInfo, rootDSEFactory, objectBuilder)
        {
        }

        public string ActiveDirectoryDN
        {
            get { return this.RootDSE.EdsaActiveDirectoryDN; }
        }

        public string AdamDN
        {
            get { return this.RootDSE.EdsaADAMDN; }
        }

        public string ClientSessionDN
        {
            get { return this.RootDSE.EdsaClientSessionDN; }
        }

        public string ArsConfigurationDN
        {
            get { return this.RootDSE.EdsaEDMConfigurationDN; }
        }

        public string GroupPolicyNamingContext
        {
            get { return this.RootDSE.EdsaGroupPolicyNamingContext; }
        }

        public string LicenseInformationDN
        {
            get { return this.RootDSE.EdsaLicenseInfoDN; }
        }

        public string ConfigurationDatabaseDN
        {
            get { return this.RootDSE.EdsaRPODN; }
        }

        public string VersionInformationDN
        {
            get { return this.RootDSE.EdsaVersionInfoDN; }
        }

        public string AdministrationServicesDN
        {
            get { return this.RootDSE.EdsvaAdministrationServicesDN; }
        }

        public string ApplicationsDN
        {
            get { return this.RootDSE.EdsvaApplicationsDN; }
        }

        public string ApprovalRulesDN
        {
            get { return this.RootDSE.EdsvaApprovalRulesDN; }
        }

        public string ArsLanguage
        {
            get { return this.RootDSE.EdsvaArsLanguage; }
        }

        public string ArsLanguageEnglishName
        {
            get { return this.RootDSE.EdsvaArsLanguageEnglishName; }
        }

        /// <summary>
        /// A Guid is a value type, so this never returns null; an absent value can only surface as
        /// whatever RootDSE returns, such as Guid.Empty.
        /// </summary>
        public Guid ClientContextGUID
        {
            get { return this.RootDSE.EdsvaClientContextGUID; }
        }

        /// <summary>
        /// Different source from ConfigurationDatabaseDN: this reads EdsvaConfigurationDatabasesDN,
        /// that one reads EdsaRPODN.
        /// </summary>
        public string ConfigurationDatabasesContainerDN
        {
            get { return this.RootDSE.EdsvaConfigurationDatabasesDN; }
        }

        /// <summary>
        /// Reads EdsvaCurrentServiceObjectDN; the public name drops the word Object.
        /// </summary>
        public string CurrentServiceDN
        {
            get { return this.RootDSE.EdsvaCurrentServiceObjectDN; }
        }

        /// <summary>
        /// Separate from MailConfigurationDN, which reads EdsvaMailConfigurationDN; the two are not
        /// linked here.
        /// </summary>
        public string DefaultMailConfigurationDN
        {
            get { return this.RootDSE.EdsvaDefaultMailConfigurationDN; }
        }

        /// <summary>
        /// Reads EdsvaDisplaySpecifiersDN, whereas ActiveRolesDisplaySpecifiersDN reads
        /// EdsvaEDMDisplaySpecifiersDN; keep the two apart when editing.
        /// </summary>
        public string ConsolidatedDisplaySpecifiersDN
        {
            get { return this.RootDSE.EdsvaDisplaySpecifiersDN; }
        }

        public string DSMLProviderConfigurationDN
        {
            get { return this.RootDSE.EdsvaDSMLProviderConfigurationDN; }
        }

        public string ActiveRolesDisplaySpecifiersDN
        {
            get { return this.RootDSE.EdsvaEDMDisplaySpecifiersDN; }
        }

        public string ExtendedRightsDN
        {
            get { return this.RootDSE.EdsvaExtendedRightsDN; }
        }

        public bool IsADLDSFunctionalityEnabled
        {
            get { return this.RootDSE.EdsvaIsADLDSFunctionalityEnabled; }
        }

        public bool IsGroupPolicyFunctionalityEnabled
        {
            get { return this.RootDSE.EdsvaIsGPFunctionalityEnabled; }
        }

        /// <summary>
        /// Reads EdsvaIsSSFunctionalityEnabled; the public name does not mirror the underlying one.
        /// </summary>
        public bool IsSelfServiceManagerEnabled
        {
            get { return this.RootDSE.EdsvaIsSSFunctionalityEnabled; }
        }

        public string MailConfigurationDN
        {
            get { return this.RootDSE.EdsvaMailConfigurationDN; }
        }

        public string ManagedUnitsDN
        {
            get { return this.RootDSE.EdsvaManagedUnitsDN; }
        }

        /// <summary>
        /// Reads EdsvaMHRPODN, the counterpart of EdsaRPODN behind ConfigurationDatabaseDN.
        /// </summary>
        public string ManagedHistoryDatabaseDN
        {
            get { return this.RootDSE.EdsvaMHRPODN; }
        }

        public string PolicyCheckConfigurationDN
        {
            get { return this.RootDSE.EdsvaPolicyCheckConfigurationDN; }
        }

        public string RequestStorageConfigurationDN
        {
            get { return this.RootDSE.EdsvaRequestStorageConfigurationDN; }
        }

        public string ScheduledTasksDN
        {
            get { return this.RootDSE.EdsvaScheduledTasksDN; }
        }

        public string SecuritySyncJobsDN
        {
            get { return this.RootDSE.EdsvaSecuritySyncJobsDN; }
        }

        /// <summary>
        /// Reads EdsvaWellKnownSecurityPrincipalsContainerDN; the word Container is dropped from
        /// the public name.
        /// </summary>
        public string WellKnownSecurityPrincipalsDN
        {
            get { return this.RootDSE.EdsvaWellKnownSecurityPrincipalsContainerDN; }
        }

        /// <summary>
        /// Same getter as ADDSRootDSEObject.DefaultNamingContext, but declared separately, so a
        /// change to one does not reach the other.
        /// </summary>
        public string DefaultNamingContext
        {
            get { return this.RootDSE.DefaultNamingContext; }
        }

        /// <summary>
        /// Alias of DefaultNamingContext, returning the identical string.
        /// </summary>
        public string DefaultNamingContextDN
        {
            get { return this.DefaultNamingContext; }
        }

        public string RootDomainNamingContext
        {
            get { return this.RootDSE.RootDomainNamingContext; }
        }
    }
}
