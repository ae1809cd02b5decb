/*
 * Exposes a directory server's root DSE attributes as typed properties, each read on demand from
 * the IObjectCache given at construction. Plain attributes are cast to string. Numeric and boolean
 * ones arrive as strings and are parsed. Multi-valued ones go through QConvert.ToStringArray. The
 * edsva flags are unboxed as bool, and the client context GUID is built from raw bytes.
 * CurrentTime, HighestCommitedUSN and DnsHostName are virtual, so a subclass such as
 * ArsRootDSEClass can read them from other attributes or as other types.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   public class RootDSEClass : IRootDSE
   {
      /// <summary>
      /// This cache is the only state, and every property goes back to it on each read, so values
      /// reflect whatever the cache holds at that moment rather than a snapshot.
      /// </summary>
      private readonly IObjectCache _cache;


      public RootDSEClass(IObjectCache cache)
      {
         _cache = cache;
      }


      /// <summary>
      /// Lets subclasses read further attributes from the same cache, as the overrides do.
      /// </summary>
      protected IObjectCache Cache
      {
         get { return _cache; }
      }


      public string ConfigurationNamingContext
      {
         // A string cast passes a null from the cache through as null; any non-string value throws
         // InvalidCastException.
         get { return (string) Cache.GetAttributeValue("configurationNamingContext"); }
      }


      public virtual DateTime CurrentTime
      {
         get
         {
            // Here the attribute must be a generalized-time string. ArsRootDSEClass overrides this
            // because its cache holds a DateTime, which would make this cast throw.
            var value = (string) Cache.GetAttributeValue("currentTime");
            // Convert Universal Time (UTC) to Local Time
            return QConvert.FromGeneralizedTime(value).ToLocalTime();
         }
      }


      public string DefaultNamingContext
      {
         get { return (string) Cache.GetAttributeValue("defaultNamingContext"); }
      }


      public virtual string DnsHostName
      {
         get { return (string) Cache.GetAttributeValue("dNSHostName"); }
      }


      /// <summary>
      /// The value arrives as a decimal string such as "3", which int.Parse turns into 3 and casts
      /// to AdOperationMode. A number with no matching enum member is still cast without error,
      /// while a null or non-numeric string makes int.Parse throw.
      /// </summary>
      public AdOperationMode DomainControllerFunctionality
      {
         get
         {
            string value = (string) Cache.GetAttributeValue("domainControllerFunctionality");
            return (AdOperationMode) int.Parse(value);
         }
      }


      /// <summary>
      /// Parsed the same way as DomainControllerFunctionality.
      /// </summary>
      public AdOperationMode DomainFunctionality
      {
         get
         {
            string value = (string) Cache.GetAttributeValue("domainFunctionality");
            return (AdOperationMode) int.Parse(value);
         }
      }


      public string DsServiceName
      {
         get { return (string) Cache.GetAttributeValue("dsServiceName"); }
      }


      /// <summary>
      /// Parsed the same way as DomainControllerFunctionality.
      /// </summary>
      public AdOperationMode ForestFunctionality
      {
         get
         {
            string value = (string) Cache.GetAttributeValue("forestFunctionality");
            return (AdOperationMode) int.Parse(value);
         }
      }


      /// <summary>
      /// The USN comes as a decimal string and is parsed to long. A null or non-numeric value
      /// throws.
      /// </summary>
      public virtual long HighestCommitedUSN
      {
         get
         {
            string value = (string) Cache.GetAttributeValue("highestCommittedUsn");
            return long.Parse(value);
         }
      }


      /// <summary>
      /// bool.Parse accepts "TRUE", "True" or "true" regardless of case, and throws FormatException
      /// on any other text and ArgumentNullException on null.
      /// </summary>
      public bool IsGlobalCatalogReady
      {
         get
         {
            string value = (string) Cache.GetAttributeValue("isGlobalCatalogReady");
            return bool.Parse(value);
         }
      }


      public bool IsSynchronized
      {
         get
         {
            string value = (string) Cache.GetAttributeValue("isSynchronized");
            return bool.Parse(value);
         }
      }


      public string LdapServiceName
      {
         get { return (string) Cache.GetAttributeValue("ldapServiceName"); }
      }


      /// <summary>
      /// Multi-valued attributes are converted through QConvert.ToStringArray instead of a direct
      /// cast to string[].
      /// </summary>
      public string[] NamingContexts
      {
         get { return QConvert.ToStringArray(Cache.GetAttributeValue("namingContexts")); }
      }


      public string RootDomainNamingContext
      {
         get { return (string) Cache.GetAttributeValue("rootDomainNamingContext"); }
      }


      public string SchemaNamingContext
      {
         get { return (string) Cache.GetAttributeValue("schemaNamingContext"); }
      }


      public string ServerName
      {
         get { return (string) Cache.GetAttributeValue("serverName"); }
      }


      public string SubschemaSubentry
      {
         get { return (string) Cache.GetAttributeValue("subschemaSubentry"); }
      }


      public string[] SupportedCapabilities
      {
         get { return QConvert.ToStringArray(Cache.GetAttributeValue("supportedCapabilities")); }
      }


      public string[] SupportedControl
      {
         get { return QConvert.ToStringArray(Cache.GetAttributeValue("supportedControl")); }
      }


      public string[] SupportedLDAPPolicies
      {
         get { return QConvert.ToStringArray(Cache.GetAttributeValue("supportedLDAPPolicies")); }
      }


      public string[] SupportedLDAPVersion
      {
         get { return QConvert.ToStringArray(Cache.GetAttributeValue("supportedLDAPVersion")); }
      }


      public string[] SupportedSASLMechanisms
      {
         get { return QConvert.ToStringArray(Cache.GetAttributeValue("supportedSASLMechanisms")); }
      }


      /// <summary>
      /// The edsa and edsva properties below use the same read-and-cast pattern as the standard
      /// ones, so what they return on a server without those attributes depends entirely on what
      /// the cache returns.
      /// </summary>
      public string EdsaActiveDirectoryDN
      {
         get { return (string) Cache.GetAttributeValue("edsaActiveDirectoryDN"); }
      }


      public string EdsaADAMDN
      {
         get { return (string) Cache.GetAttributeValue("edsaADAMDN"); }
      }


      public string EdsaClientSessionDN
      {
         get { return (string) Cache.GetAttributeValue("edsaClientSessionDN"); }
      }


      public string EdsaEDMConfigurationDN
      {
         get { return (string) Cache.GetAttributeValue("edsaEDMConfigurationDN"); }
      }


      public string EdsaGroupPolicyNamingContext
      {
         get { return (string) Cache.GetAttributeValue("edsaGrouppolicyNamingContext"); }
      }


      public string EdsaLicenseInfoDN
      {
         get { return (string) Cache.GetAttributeValue("edsaLicenseInfoDN"); }
      }


      public string EdsaRPODN
      {
         get { return (string) Cache.GetAttributeValue("edsaRPODN"); }
      }


      public string EdsaVersionInfoDN
      {
         get { return (string) Cache.GetAttributeValue("edsaVersionInfoDN"); }
      }


      public string EdsvaAdministrationServicesDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaAdministrationServicesDN"); }
      }


      public string EdsvaApplicationsDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaApplicationsDN"); }
      }


      public string EdsvaApprovalRulesDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaApprovalRulesDN"); }
      }


      public string EdsvaArsLanguage
      {
         get { return (string) Cache.GetAttributeValue("edsvaArsLanguage"); }
      }


      public string EdsvaArsLanguageEnglishName
      {
         get { return (string) Cache.GetAttributeValue("edsvaArsLanguageEnglishName"); }
      }


      public string EdsvaAttestationReviewsDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaAttestationReviewsDN"); }
      }


      /// <summary>
      /// The GUID is stored as raw bytes. new Guid(byte[]) needs exactly 16 of them and throws
      /// ArgumentException on any other length, or ArgumentNullException on null.
      /// </summary>
      public Guid EdsvaClientContextGUID
      {
         get
         {
            var bytes = (byte[]) Cache.GetAttributeValue("edsvaClientContextGUID");
            return new Guid(bytes);
         }
      }


      public string EdsvaConfigurationDatabasesDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaConfigurationDatabasesDN"); }
      }


      public string EdsvaCurrentServiceObjectDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaCurrentServiceObjectDN"); }
      }


      public string EdsvaDefaultMailConfigurationDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaDefaultMailConfigurationDN"); }
      }


      public string EdsvaDisplaySpecifiersDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaDisplaySpecifiersDN"); }
      }


      public string EdsvaDSMLProviderConfigurationDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaDSMLProviderConfigurationDN"); }
      }


      public string EdsvaEDMDisplaySpecifiersDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaEDMDisplaySpecifiersDN"); }
      }


      public string EdsvaExtendedRightsDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaExtendedRightsDN"); }
      }


      /// <summary>
      /// Unlike IsGlobalCatalogReady, these flags are unboxed directly as bool with no string
      /// parsing. The cache must already hold a boxed bool; a string value throws
      /// InvalidCastException and a null throws NullReferenceException.
      /// </summary>
      public bool EdsvaIsADLDSFunctionalityEnabled
      {
         get { return (bool) Cache.GetAttributeValue("edsvaIsADLDSFunctionalityEnabled"); }
      }


      public bool EdsvaIsGPFunctionalityEnabled
      {
         get { return (bool) Cache.GetAttributeValue("edsvaIsGPFunctionalityEnabled"); }
      }


      public bool EdsvaIsSSFunctionalityEnabled
      {
         get { return (bool) Cache.GetAttributeValue("edsvaIsSSFunctionalityEnabled"); }
      }


      public string EdsvaMailConfigurationDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaMailConfigurationDN"); }
      }


      public string EdsvaManagedUnitsDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaManagedUnitsDN"); }
      }


      public string EdsvaMHRPODN
      {
         get { return (string) Cache.GetAttributeValue("edsvaMHRPODN"); }
      }


      public string EdsvaPolicyCheckConfigurationDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaPolicyCheckConfigurationDN"); }
      }


      public string EdsvaRequestStorageConfigurationDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaRequestStorageConfigurationDN"); }
      }


      public string EdsvaScheduledTasksDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaScheduledTasksDN"); }
      }


      public string EdsvaSecuritySyncJobsDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaSecuritySyncJobsDN"); }
      }


      public string EdsvaWellKnownSecurityPrincipalsContainerDN
      {
         get { return (string) Cache.GetAttributeValue("edsvaWellKnownSecurityPrincipalsContainerDN"); }
      }
   }
}
