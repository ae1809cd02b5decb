using System;

using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Provides access to the attributes of the rootDSE object
    /// in Active Directory.
    /// </summary>
    public class RootDSEClass : IRootDSE
    {
        /// <summary>
        /// Initializes the object as a wrapper around the specified 
        /// cached rootDSE object.
        /// </summary>
        /// <param name="cache">The <see cref="IObjectCache"/> that caches the rootDSE
        /// attributes.</param>
        public RootDSEClass(IObjectCache cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Exposed to subclasses so that overrides read the same cached rootDSE entry as the base
        /// getters.
        /// </summary>
        protected IObjectCache Cache
        {
            get
            {
                return _cache;
            }
        }

        /// <summary>
        /// Retrieves the configurationNamingContext attribute
        /// of the rootDSE object.
        /// </summary>
        public string ConfigurationNamingContext
        {
            get
            {
                return (string)Cache.GetAttributeValue("configurationNamingContext");
            }
        }

        /// <summary>
        /// Retrieves the currentTime attribute
        /// of the rootDSE object.
        /// </summary>
        public virtual DateTime CurrentTime
        {
            get
            {
                string timeString = (string)Cache.GetAttributeValue("currentTime");
                // The plain directory returns currentTime as a generalized-time string, which is
                // parsed and then shifted from UTC to the local time zone of this computer.
                return QConvert.FromGeneralizedTime(timeString).ToLocalTime();
            }
        }

        /// <summary>
        /// Retrieves the defaultNamingContext attribute
        /// of the rootDSE object.
        /// </summary>
        public string DefaultNamingContext
        {
            get
            {
                return (string)Cache.GetAttributeValue("defaultNamingContext");
            }
        }

        /// <summary>
        /// Retrieves the dNSHostName attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the DNS name of the directory server.
        /// The returned string has the following format: 
        /// hostname.full_domain_name
        /// (for example, MyServer.MyDomain.com).
        /// No trailing dot is appended to the name.
        /// If there is no dNSHostName attribute in the
        /// rootDSE object, the method returns a null reference.
        /// </remarks>
        public virtual string DnsHostName
        {
            get
            {
                return (string)Cache.GetAttributeValue("dNSHostName");
            }
        }

        /// <summary>
        /// Retrieves the domainControllerFunctionality attribute
        /// of the rootDSE object.
        /// </summary>
        public AdOperationMode DomainControllerFunctionality
        {
            get
            {
                string modeAsText = (string)Cache.GetAttributeValue("domainControllerFunctionality");
                // A missing attribute is treated as the lowest operation mode. A present value is
                // parsed as an integer and cast without a range check, so a level this enum does
                // not define comes back as an unnamed enum value. A non-numeric string throws
                // FormatException.
                return (modeAsText == null) ? AdOperationMode.Windows2000Native :
                    (AdOperationMode)int.Parse(modeAsText);
            }
        }

        /// <summary>
        /// Retrieves the domainFunctionality attribute
        /// of the rootDSE object.
        /// </summary>
        public AdOperationMode DomainFunctionality
        {
            get
            {
                string modeAsText = (string)Cache.GetAttributeValue("domainFunctionality");
                return (modeAsText == null) ? AdOperationMode.Windows2000Native :
                    (AdOperationMode)int.Parse(modeAsText);
            }
        }

        /// <summary>
        /// Retrieves the dsServiceName attribute
        /// of the rootDSE object.
        /// </summary>
        public string DsServiceName
        {
            get
            {
                return (string)Cache.GetAttributeValue("dsServiceName");
            }
        }

        /// <summary>
        /// Retrieves the forestFunctionality attribute
        /// of the rootDSE object.
        /// </summary>
        public AdOperationMode ForestFunctionality
        {
            get
            {
                string modeAsText = (string)Cache.GetAttributeValue("forestFunctionality");
                return (modeAsText == null) ? AdOperationMode.Windows2000Native :
                    (AdOperationMode)int.Parse(modeAsText);
            }
        }

        /// <summary>
        /// Retrieves the highestCommitedUSN attribute
        /// of the rootDSE object.
        /// </summary>
        public virtual long HighestCommitedUSN
        {
            get
            {
                string usnAsText = (string)Cache.GetAttributeValue("highestCommittedUsn");
                // The attribute name differs in case from the property name. A missing attribute
                // passes null to long.Parse, which throws rather than returning zero.
                return long.Parse(usnAsText);
            }
        }

        /// <summary>
        /// Retrieves the isGlobalCatalogReady attribute
        /// of the rootDSE object.
        /// </summary>
        public bool IsGlobalCatalogReady
        {
            get
            {
                string isReadyAsText = (string)Cache.GetAttributeValue("isGlobalCatalogReady");
                // bool.Parse accepts only "TRUE" or "FALSE" in any letter case and throws on null,
                // so a missing attribute surfaces as an exception.
                return bool.Parse(isReadyAsText);
            }
        }

        /// <summary>
        /// Retrieves the isSynchronized attribute
        /// of the rootDSE object.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                string isSyncAsText = (string)Cache.GetAttributeValue("isSynchronized");
                return bool.Parse(isSyncAsText);
            }
        }

        /// <summary>
        /// Retrieves the ldapServiceName attribute
        /// of the rootDSE object.
        /// </summary>
        public string LdapServiceName
        {
            get
            {
                return (string)Cache.GetAttributeValue("ldapServiceName");
            }
        }

        /// <summary>
        /// Retrieves the namingContexts attribute
        /// of the rootDSE object.
        /// </summary>
        public string[] NamingContexts
        {
            get
            {
                // Multi-valued attributes go through QConvert.ToStringArray so that single and
                // multiple values come back in the same array form.
                return QConvert.ToStringArray(Cache.GetAttributeValue("namingContexts"));
            }
        }

        /// <summary>
        /// Retrieves the rootDomainNamingContext attribute
        /// of the rootDSE object.
        /// </summary>
        public string RootDomainNamingContext
        {
            get
            {
                return (string)Cache.GetAttributeValue("rootDomainNamingContext");
            }
        }

        /// <summary>
        /// Retrieves the schemaNamingContext attribute
        /// of the rootDSE object.
        /// </summary>
        public string SchemaNamingContext
        {
            get
            {
                return (string)Cache.GetAttributeValue("schemaNamingContext");
            }
        }

        /// <summary>
        /// Retrieves the serverName attribute
        /// of the rootDSE object.
        /// </summary>
        public string ServerName
        {
            get
            {
                return (string)Cache.GetAttributeValue("serverName");
            }
        }

        /// <summary>
        /// Retrieves the subschemaSubentry attribute
        /// of the rootDSE object.
        /// </summary>
        public string SubschemaSubentry
        {
            get
            {
                return (string)Cache.GetAttributeValue("subschemaSubentry");
            }
        }

        /// <summary>
        /// Retrieves the supportedCapabilities attribute
        /// of the rootDSE object.
        /// </summary>
        public string[] SupportedCapabilities
        {
            get
            {
                return QConvert.ToStringArray(Cache.GetAttributeValue("supportedCapabilities"));
            }
        }

        /// <summary>
        /// Retrieves the supportedControl attribute
        /// of the rootDSE object.
        /// </summary>
        public string[] SupportedControl
        {
            get
            {
                return QConvert.ToStringArray(Cache.GetAttributeValue("supportedControl"));
            }
        }

        /// <summary>
        /// Retrieves the supportedLDAPPolicies attribute
        /// of the rootDSE object.
        /// </summary>
        public string[] SupportedLDAPPolicies
        {
            get
            {
                return QConvert.ToStringArray(Cache.GetAttributeValue("supportedLDAPPolicies"));
            }
        }

        /// <summary>
        /// Retrieves the supportedLDAPVersion attribute
        /// of the rootDSE object.
        /// </summary>
        public string[] SupportedLDAPVersion
        {
            get
            {
                return QConvert.ToStringArray(Cache.GetAttributeValue("supportedLDAPVersion"));
            }
        }

        /// <summary>
        /// Retrieves the supportedSASLMechanisms attribute
        /// of the rootDSE object.
        /// </summary>
        public string[] SupportedSASLMechanisms
        {
            get
            {
                return QConvert.ToStringArray(Cache.GetAttributeValue("supportedSASLMechanisms"));
            }
        }

        /// <summary>
        /// Retrieves the edsaActiveDirectoryDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaActiveDirectoryDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaActiveDirectoryDN");
            }
        }

        /// <summary>
        /// Retrieves the edsaADAMDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaADAMDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaADAMDN");
            }
        }

        /// <summary>
        /// Retrieves the edsaClientSessionDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaClientSessionDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaClientSessionDN");
            }
        }

        /// <summary>
        /// Retrieves the edsaEDMConfigurationDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaEDMConfigurationDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaEDMConfigurationDN");
            }
        }

        /// <summary>
        /// Retrieves the edsaGroupPolicyNamingContext attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaGroupPolicyNamingContext
        {
            get
            {
                // The attribute name is written with a lowercase "policy", unlike the property
                // name. The cache lookup is given this exact spelling.
                return (string)Cache.GetAttributeValue("edsaGrouppolicyNamingContext");
            }
        }

        /// <summary>
        /// Retrieves the edsaLicenseInfoDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaLicenseInfoDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaLicenseInfoDN");
            }
        }

        /// <summary>
        /// Retrieves the edsaRPODN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaRPODN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaRPODN");
            }
        }

        /// <summary>
        /// Retrieves the edsaVersionInfoDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsaVersionInfoDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsaVersionInfoDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaAdministrationServicesDN attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the DN of the Services container deployed
        /// inside the directory containing the Active Roles instance.
        /// </remarks>
        public string EdsvaAdministrationServicesDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaAdministrationServicesDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaApplicationsDN attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the DN of the Applications container deployed
        /// inside the directory containing the Active Roles instance.
        /// </remarks>
        public string EdsvaApplicationsDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaApplicationsDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaApprovalRulesDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaApprovalRulesDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaApprovalRulesDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaArsLanguage attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the identifier of the UI language
        /// configured for the Active Roles server.
        /// The language identifier has the following format (example):
        /// en-US
        /// </remarks>
        public string EdsvaArsLanguage
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaArsLanguage");
            }
        }

        /// <summary>
        /// Retrieves the edsvaArsLanguageEnglishName attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the name of the UI language configured
        /// for the Active Roles server.
        /// The name has the following format (example):
        /// English (United States)
        /// </remarks>
        public string EdsvaArsLanguageEnglishName
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaArsLanguageEnglishName");
            }
        }

        /// <summary>
        /// Retrieves the edsvaClientContextGUID attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the client context GUID of
        /// the current Active Roles client session.
        /// The returned Guid object represents the client context GUID
        /// identifying the client session.
        /// </remarks>
        public Guid EdsvaClientContextGUID
        {
            get
            {
                byte[] guidAsText = (byte[])Cache.GetAttributeValue("edsvaClientContextGUID");
                // The attribute holds the raw GUID bytes, not text. The Guid constructor throws
                // unless exactly 16 bytes are supplied, and it throws on null.
                return new Guid(guidAsText);
            }
        }

        /// <summary>
        /// Retrieves the edsvaConfigurationDatabasesDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaConfigurationDatabasesDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaConfigurationDatabasesDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaCurrentServiceObjectDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaCurrentServiceObjectDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaCurrentServiceObjectDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaDefaultMailConfigurationDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaDefaultMailConfigurationDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaDefaultMailConfigurationDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaDisplaySpecifiersDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaDisplaySpecifiersDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaDisplaySpecifiersDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaDSMLProviderConfigurationDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaDSMLProviderConfigurationDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaDSMLProviderConfigurationDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaEDMDisplaySpecifiersDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaEDMDisplaySpecifiersDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaEDMDisplaySpecifiersDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaExtendedRightsDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaExtendedRightsDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaExtendedRightsDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaIsADLDSFunctionalityEnabled attribute
        /// of the rootDSE object.
        /// </summary>
        public bool EdsvaIsADLDSFunctionalityEnabled
        {
            get
            {
                // The value is unboxed directly, so the cache must return a boxed bool here. A
                // missing attribute (null) throws NullReferenceException instead of yielding
                // false.
                return (bool)Cache.GetAttributeValue("edsvaIsADLDSFunctionalityEnabled");
            }
        }

        /// <summary>
        /// Retrieves the edsvaIsGPFunctionalityEnabled attribute
        /// of the rootDSE object.
        /// </summary>
        public bool EdsvaIsGPFunctionalityEnabled
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsvaIsGPFunctionalityEnabled");
            }
        }

        /// <summary>
        /// Retrieves the edsvaIsSSFunctionalityEnabled attribute
        /// of the rootDSE object.
        /// </summary>
        public bool EdsvaIsSSFunctionalityEnabled
        {
            get
            {
                return (bool)Cache.GetAttributeValue("edsvaIsSSFunctionalityEnabled");
            }
        }

        /// <summary>
        /// Retrieves the edsvaMailConfigurationDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaMailConfigurationDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaMailConfigurationDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaManagedUnitsDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaManagedUnitsDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaManagedUnitsDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaMHRPODN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaMHRPODN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaMHRPODN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaPolicyCheckConfigurationDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaPolicyCheckConfigurationDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaPolicyCheckConfigurationDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaRequestStorageConfigurationDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaRequestStorageConfigurationDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaRequestStorageConfigurationDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaScheduledTasksDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaScheduledTasksDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaScheduledTasksDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaSecuritySyncJobsDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaSecuritySyncJobsDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaSecuritySyncJobsDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaWellKnownSecurityPrincipalsContainerDN attribute
        /// of the rootDSE object.
        /// </summary>
        public string EdsvaWellKnownSecurityPrincipalsContainerDN
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaWellKnownSecurityPrincipalsContainerDN");
            }
        }

        /// <summary>
        /// Retrieves the edsvaWorkflowDefinitionsDN attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// This method returns the DN of the Workflow Definitions container deployed
        /// inside the directory containing the Active Roles instance.
        /// </remarks>
        public string WorkflowDefinitionsDN
        {
            get
            {
                // The property name drops the "Edsva" prefix that the other properties keep, but
                // it still reads the edsvaWorkflowDefinitionsDN attribute.
                return (string)Cache.GetAttributeValue("edsvaWorkflowDefinitionsDN");
            }
        }

        private readonly IObjectCache _cache;
    }
}
