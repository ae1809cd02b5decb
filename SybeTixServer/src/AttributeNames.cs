/*
 * Declares a single static class whose only members are public constant strings. Each constant
 * gives code an identifier to use in place of a text literal for an attribute name. The strings
 * fall into families by their leading text: plain names, names starting "edsa", names starting
 * "edsva", "msExch" and "msDS" names, and hyphenated "edsva-" names. There are no methods, no
 * mutable state and no call order to respect. Every value is fixed at compile time. Most
 * identifiers match their value letter for letter, but several differ in case or hyphenation, so
 * always reference the constant rather than retyping its text.
 */
using System;

namespace SybeTixServer
{
	/// <summary>
	/// Being static, the class cannot be instantiated or inherited, and all of its members are
	/// const. C# copies a const string's value into every assembly that references it at compile
	/// time. If a literal here changes, other assemblies keep the old text until they are rebuilt.
	/// Because these are constants, they can be used in switch case labels and attribute arguments,
	/// which a static readonly field would not allow. Declaration order has no runtime effect, so a
	/// new entry can go anywhere; the rough alphabetical grouping only helps reading.
	/// </summary>
	public static class AttributeNames
	{
		/// <summary>
		/// This first run holds names with no family prefix, in roughly alphabetical order. The
		/// order is not strict: authOrig sits before attributeDisplayNames. When adding a name,
		/// search the whole class for it rather than relying on its position.
		/// </summary>
		public const string accountNameHistory = "accountNameHistory";
		public const string accountExpires = "accountExpires";
		public const string adminContextMenu = "adminContextMenu";
		public const string adminPropertyPages = "adminPropertyPages";
		public const string allowedAttributes = "allowedAttributes";
		public const string allowedAttributesEffective = "allowedAttributesEffective";
		public const string allowedChildClasses = "allowedChildClasses";
		public const string allowedChildClassesEffective = "allowedChildClassesEffective";
		public const string altRecipient = "altRecipient";
		public const string anr = "anr";
		public const string attributeSyntax = "attributeSyntax";
		public const string authOrig = "authOrig";
		public const string attributeDisplayNames = "attributeDisplayNames";
		public const string attributeID = "attributeID";
		public const string attributeSecurityGUID = "attributeSecurityGUID";
		/// <summary>
		/// From here to the start of the "edsa" run, each identifier is spelled exactly like its
		/// value. Reflection over field names or use of nameof on these members therefore yields
		/// the same text as the value.
		/// </summary>
		public const string badPasswordTime = "badPasswordTime";
		public const string builtinCreationTime = "builtinCreationTime";
		public const string classDisplayName = "classDisplayName";
		public const string cn = "cn";
		public const string contextMenu = "contextMenu";
		public const string createDialog = "createDialog";
		public const string createWizardExt = "createWizardExt";
		public const string creationTime = "creationTime";
		public const string currentTime = "currentTime";
		public const string dc = "dc";
		public const string defaultObjectCategory = "defaultObjectCategory";
		public const string defaultSecurityDescriptor = "defaultSecurityDescriptor";
		public const string delivContLength = "delivContLength";
		public const string deliverAndRedirect = "deliverAndRedirect";
		public const string deletedItemFlags = "deletedItemFlags";
		public const string description = "description";
		public const string department = "department";
		public const string directReports = "directReports";
		/// <summary>
		/// The value keeps the identifier's casing exactly, "distinguishedName" with a capital N.
		/// Any consumer that compares these strings with a case-sensitive comparison needs that
		/// exact spelling.
		/// </summary>
		public const string distinguishedName = "distinguishedName";
		public const string displayName = "displayName";
		public const string dLMemRejectPerms = "dLMemRejectPerms";
		public const string dLMemSubmitPerms = "dLMemSubmitPerms";
		public const string dSHeuristics = "dSHeuristics";
		public const string dsServiceName = "dsServiceName";
		/// <summary>
		/// The "edsa" family starts here and runs until the "edsva" names. Several "edsa" constants
		/// have a separate "edsva" twin with a different value, for example edsaPreferredDC and
		/// edsvaPreferredDC, edsaSelectDCOption and edsvaSelectDCOption, and
		/// edsaUseDCFromAnotherSite and edsvaUseDCFromAnotherSite. The twins are distinct strings
		/// and are not interchangeable.
		/// </summary>
		public const string edsaAccessTemplateGUID = "edsaAccessTemplateGUID";
		/// <summary>
		/// edsaAccountName and edsvaAccountName, declared further down, differ by one letter in
		/// both identifier and value. Choosing the wrong one compiles without complaint but names a
		/// different attribute.
		/// </summary>
		public const string edsaAccountName = "edsaAccountName";
		public const string edsaAccountIsDisabled = "edsaAccountIsDisabled";
		public const string edsaAccountIsSensitiveAndCannotBeDelegated = "edsaAccountIsSensitiveAndCannotBeDelegated";
		public const string edsaAccountIsTrustedForDelegation = "edsaAccountIsTrustedForDelegation";
		public const string edsaAccountLockedOut = "edsaAccountLockedOut";
		/// <summary>
		/// This constant only holds the attribute name text, like the other password-named
		/// constants in this class such as edsaSQLPassword and edsaMHSQLPassword. The value is
		/// exactly the identifier spelled out.
		/// </summary>
		public const string edsaAccountPassword = "edsaAccountPassword";
		public const string edsaActiveDirectoryACEs = "edsaActiveDirectoryACEs";
		public const string edsaAdditionalHTMLAdvancedPages = "edsaAdditionalHTMLAdvancedPages";
		public const string edsaADLDSLicenseUsersTotal = "edsaADLDSLicenseUsersTotal";
		public const string edsaADLDSLicenseUsersUsed = "edsaADLDSLicenseUsersUsed";
		public const string edsaAdminGroup = "edsaAdminGroup";
		public const string edsaAllowedExtRightsEffective = "edsaAllowedExtRightsEffective";
		public const string edsaAPEListXML = "edsaAPEListXML";
		public const string edsaAPOGUID = "edsaAPOGUID";
		/// <summary>
		/// This is one of the places where identifier and value differ. The identifier ends in
		/// "Guid" but the value ends in "GUID". Code that builds the string from the member name,
		/// for example with nameof(edsaARServiceGuid), gets "edsaARServiceGuid" and will not match
		/// the value under a case-sensitive comparison.
		/// </summary>
		public const string edsaARServiceGuid = "edsaARServiceGUID";
		public const string edsaARServiceStatus = "edsaARServiceStatus";
		public const string edsaATEList = "edsaATEList";
		public const string edsaAttributeFlags = "edsaAttributeFlags";
		public const string edsaAuthenticationMode = "edsaAuthenticationMode";
		public const string edsaAuxiliaryInformation = "edsaAuxiliaryInformation";
		public const string edsaBlockingLink = "edsaBlockingLink";
		public const string edsaCanBeMadeDynamicGroup = "edsaCanBeMadeDynamicGroup";
		public const string edsaClientProtocol = "edsaClientProtocol";
		public const string edsaConfigNC = "edsaConfigNC";
		public const string edsaConsiderCustomOnly = "edsaConsiderCustomOnly";
		public const string edsaCreateMsExchMailbox = "edsaCreateMsExchMailbox";
		public const string edsaCustomerFeedbackEnabled = "edsaCustomerFeedbackEnabled";
		public const string edsaDatabaseName = "edsaDatabaseName";
		public const string edsaDataSource = "edsaDataSource";
		public const string edsaDeleteEmail = "edsaDeleteEmail";
		public const string edsaDeleteMailbox = "edsaDeleteMailbox";
		public const string edsaDGCanIncludeOnlyMailEnabled = "edsaDGCanIncludeOnlyMailEnabled";
		public const string edsaDGConditionsList = "edsaDGConditionsList";
		public const string edsaDGHasNestedGroups = "edsaDGHasNestedGroups";
		public const string edsaDGOriginatingService = "edsaDGOriginatingService";
		public const string edsaDGStatus = "edsaDGStatus";
		public const string edsaDisableSchedule = "edsaDisableSchedule";
		public const string edsaDisplaySpecifiersVersion = "edsaDisplaySpecifiersVersion";
		public const string edsaDomainCacheStatus = "edsaDomainCacheStatus";
		public const string edsaDomainNetbiosName = "edsaDomainNetbiosName";
		public const string edsaDoNotRequireKerberosPreauthentication = "edsaDoNotRequireKerberosPreauthentication";
		public const string edsaDoNotRequirePassword = "edsaDoNotRequirePassword";
		public const string edsaDRPSyncPeriod = "edsaDRPSyncPeriod";
		public const string edsaEDMSContextMenu = "edsaEDMSContextMenu";
		public const string edsaEDMSPropertyPages = "edsaEDMSPropertyPages";
		public const string edsaEdmServiceComputerName = "edsaEdmServiceComputerName";
		public const string edsaEdmServicePublicationPath = "edsaEdmServicePublicationPath";
		public const string edsaEnableDebugging = "edsaEnableDebugging";
		public const string edsaEntitlementRule = "edsaEntitlementRule";
		public const string edsaEntitlementType = "edsaEntitlementType";
		public const string edsaErrorCode = "edsaErrorCode";
		public const string edsaErrorMessage = "edsaErrorMessage";
		public const string edsaEstablishGroupEmail = "edsaEstablishGroupEmail";
		public const string edsaEstablishEmail = "edsaEstablishEmail";
		public const string edsaEventReportPeriod = "edsaEventReportPeriod";
		public const string edsaExchangeTasksAvailable = "edsaExchangeTasksAvailable";
		/// <summary>
		/// Only two "edsa" extension attributes exist, numbered 1 and 2. They are separate from the
		/// fifteen unprefixed extensionAttribute constants further down and have different values.
		/// </summary>
		public const string edsaExtensionAttribute1 = "edsaExtensionAttribute1";
		public const string edsaExtensionAttribute2 = "edsaExtensionAttribute2";
		public const string edsaFunctionToDeclareParameters = "edsaFunctionToDeclareParameters";
		public const string edsaFunctionToRun = "edsaFunctionToRun";
		public const string edsaHasAPOLinks = "edsaHasAPOLinks";
		public const string edsaHasATLinks = "edsaHasATLinks";
		public const string edsaHasNotPredefinedAPOLinks = "edsaHasNotPredefinedAPOLinks";
		public const string edsaHasNotPredefinedATLinks = "edsaHasNotPredefinedATLinks";
		/// <summary>
		/// edsaHomeMDB and the unprefixed homeMDB further down are two different strings. The
		/// prefix is part of the value, not a namespace added by this class.
		/// </summary>
		public const string edsaHomeMDB = "edsaHomeMDB";
		public const string edsaHTMLDetailsAttribute = "edsaHTMLDetailsAttribute";
		public const string edsaIsBeingAddedAsSubscriber = "edsaIsBeingAddedAsSubscriber";
		public const string edsaIsCachedInDB = "edsaIsCachedInDB";
		public const string edsaIsCurrentServer = "edsaIsCurrentServer";
		public const string edsaIsDynamicGroup = "edsaIsDynamicGroup";
		public const string edsaIsMsExchangePresent = "edsaIsMsExchangePresent";
		public const string edsaIsOrphaned = "edsaIsOrphaned";
		public const string edsaIsPredefined = "edsaIsPredefined";
		public const string edsaIsSynchronizedWithAD = "edsaIsSynchronizedWithAD";
		public const string edsaIsSystemObject = "edsaIsSystemObject";
		public const string edsaLastActionTime = "edsaLastActionTime";
		public const string edsaLastRunTime = "edsaLastRunTime";
		public const string edsaLicenseInfoPerDomain = "edsaLicenseInfoPerDomain";
		public const string edsaLDAPContextMenu = "edsaLDAPContextMenu";
		public const string edsaLDAPPort = "edsaLDAPPort";
		public const string edsaLDAPPropertyPages = "edsaLDAPPropertyPages";
		public const string edsaLDAPServer = "edsaLDAPServer";
		public const string edsaLicenseDaysBeforeExpire = "edsaLicenseDaysBeforeExpire";
		public const string edsaLicenseExpireDate = "edsaLicenseExpireDate";
		public const string edsaLicenseInfoPerPartition = "edsaLicenseInfoPerPartition";
		public const string edsaLicenseUsersTotal = "edsaLicenseUsersTotal";
		public const string edsaLicenseUsersUsed = "edsaLicenseUsersUsed";
		public const string edsaLinkDisabled = "edsaLinkDisabled";
		public const string edsaLinkFlags = "edsaLinkFlags";
		public const string edsaLoadingLocales = "edsaLoadingLocales";
		public const string edsaLogStoreCount = "edsaLogStoreCount";
		public const string edsaLogStoreDays = "edsaLogStoreDays";
		public const string edsaLogStoredType = "edsaLogStoredType";
		public const string edsaMailboxSecurityDescriptor = "edsaMailboxSecurityDescriptor";
		public const string edsaManagerCanUpdateMembershipList = "edsaManagerCanUpdateMembershipList";
		public const string edsaMember = "edsaMember";
		public const string edsaMemberIndirect = "edsaMemberIndirect";
		public const string edsaMemberOf = "edsaMemberOf";
		public const string edsaMemberOfIndirect = "edsaMemberOfIndirect";
		/// <summary>
		/// The names in the "edsaMH" run repeat several plain "edsa" names with "MH" inserted, for
		/// example edsaMHAuthenticationMode beside edsaAuthenticationMode and edsaMHSQLLogin beside
		/// edsaSQLLogin. Each pair is two distinct values.
		/// </summary>
		public const string edsaMHAuthenticationMode = "edsaMHAuthenticationMode";
		public const string edsaMHMaxReservedIDPrefix = "edsaMHMaxReservedIDPrefix";
		public const string edsaMHSQLAlias = "edsaMHSQLAlias";
		public const string edsaMHSQLLogin = "edsaMHSQLLogin";
		public const string edsaMHSQLPassword = "edsaMHSQLPassword";
		public const string edsaMHDatabaseName = "edsaMHDatabaseName";
		/// <summary>
		/// The value keeps "distinguishedName" in lower camel case after the "edsaMHRP" prefix,
		/// matching edsaRPdistinguishedName. So the tail of these two names is spelled differently
		/// from the ordinary case of a capital letter after the prefix.
		/// </summary>
		public const string edsaMHRPdistinguishedName = "edsaMHRPdistinguishedName";
        public const string edsaDatabaseMirroringPartner = "edsaDatabaseMirroringPartner";
        public const string edsaDatabaseMirroringRole = "edsaDatabaseMirroringRole";
        public const string edsaDatabaseMirroringState = "edsaDatabaseMirroringState";
		public const string edsaModule = "edsaModule";
		public const string edsaMoveMailbox = "edsaMoveMailbox";
		public const string edsaMUConditionsList = "edsaMUConditionsList";
		public const string edsaNestedAccessTemplateGUID = "edsaNestedAccessTemplateGUID";
		public const string edsaNewLicense = "edsaNewLicense";
		public const string edsaNormalAccount = "edsaNormalAccount";
		public const string edsaObjectRightsEffective = "edsaObjectRightsEffective";
		public const string edsaOldPassword = "edsaOldPassword";
		/// <summary>
		/// This entry sits inside the "edsa" run but its identifier and value both start with
		/// "edsva". Its XSLT companion, edsvaOneViewReportXSLT, is declared far away in the "edsva"
		/// run. A search by prefix position will miss one of the pair.
		/// </summary>
		public const string edsvaOneViewReportXML = "edsvaOneViewReportXML";
		public const string edsaOSVersion = "edsaOSVersion";
		public const string edsaOtherPropsOnCreation = "edsaOtherPropsOnCreation";
		public const string edsaOtherPropsOnPropPages = "edsaOtherPropsOnPropPages";
		public const string edsaParameters = "edsaParameters";
		public const string edsaPassword = "edsaPassword";
		public const string edsaPasswordNeverExpires = "edsaPasswordNeverExpires";
		public const string edsaPolicyDisabled = "edsaPolicyDisabled";
		public const string edsaPolicyType = "edsaPolicyType";
		public const string edsaPolicyTypeCategory = "edsaPolicyTypeCategory";
		public const string edsaPolicyTypeWorkflowCategory = "edsaPolicyTypeWorkflowCategory";
		public const string edsaPolicyTypeIcon = "edsaPolicyTypeIcon";
		public const string edsaPolicyTypeID = "edsaPolicyTypeID";
		public const string edsaPolicyTypeScriptModuleGUID = "edsaPolicyTypeScriptModuleGUID";
		public const string edsaPowerShellDebugTraceLevel = "edsaPowerShellDebugTraceLevel";
		public const string edsaPreferredDC = "edsaPreferredDC";
		public const string edsaPreferredSite = "edsaPreferredSite";
		public const string edsaPriority = "edsaPriority";
		public const string edsaPublicationGuidString = "edsaPublicationGuidString";
		public const string edsaPublicationName = "edsaPublicationName";
		public const string edsaPublicKey = "edsaPublicKey";
		public const string edsaPublishEdmService = "edsaPublishEdmService";
		public const string edsaReplicationGroupSessionKeyEnc = "edsaReplicationGroupSessionKeyEnc";
		public const string edsaReplicationRole = "edsaReplicationRole";
		public const string edsaReplicationStatus = "edsaReplicationStatus";
		public const string edsaResourceAttributes = "edsaResourceAttributes";
		public const string edsaResourceNamingAttribute = "edsaResourceNamingAttribute";
		public const string edsaResourcesContainerDN = "edsaResourcesContainerDN";
		public const string edsaResourceTypeDisplayName = "edsaResourceTypeDisplayName";
		public const string edsaResourceTypeIcon = "edsaResourceTypeIcon";
		public const string edsaRGSKCryptoAlgorithm = "edsaRGSKCryptoAlgorithm";
		public const string edsaRPdistinguishedName = "edsaRPdistinguishedName";
		public const string edsaRuleDefinition = "edsaRuleDefinition";
		public const string edsaSavedDnsName = "edsaSavedDnsName";
		public const string edsaSelectDCOption = "edsaSelectDCOption";
		public const string edsaSecObjectGUID = "edsaSecObjectGUID";
		public const string edsaServerAccount = "edsaServerAccount";
		public const string edsaServerLoadBias = "edsaServerLoadBias";
		public const string edsaServerLoadMultiplier = "edsaServerLoadMultiplier";
		public const string edsaServerToExecute = "edsaServerToExecute";
		public const string edsaShowInRawViewOnly = "edsaShowInRawViewOnly";
		public const string edsaSpecifierIsDisabled = "edsaSpecifierIsDisabled";
		public const string edsaScriptLanguage = "edsaScriptLanguage";
		public const string edsaScriptText = "edsaScriptText";
		public const string edsaScriptType = "edsaScriptType";
		public const string edsaSmartCardIsRequired = "edsaSmartCardIsRequired";
		public const string edsaSQLAlias = "edsaSQLAlias";
		public const string edsaSQLLogin = "edsaSQLLogin";
		public const string edsaSQLPassword = "edsaSQLPassword";
		public const string edsaSSLOption = "edsaSSLOption";
		public const string edsaStoredAccountPassword = "edsaStoredAccountPassword";
		public const string edsaStoredProductVersion = "edsaStoredProductVersion";
		public const string edsaStorePasswordUsingReversibleEncryption = "edsaStorePasswordUsingReversibleEncryption";
		public const string edsaSystemObject = "edsaSystemObject";
		public const string edsaTargetObjectNC = "edsaTargetObjectNC";
		public const string edsaTimeZoneStandardName = "edsaTimeZoneStandardName";
		public const string edsaTrustedToAuthenticateForDelegation = "edsaTrustedToAuthenticateForDelegation";
		public const string edsaTrusteeSID = "edsaTrusteeSID";
		public const string edsaTrustingDomainAccount = "edsaTrustingDomainAccount";
		public const string edsaUpdatePeriod = "edsaUpdatePeriod";
		public const string edsaUPNPrefix = "edsaUPNPrefix";
		public const string edsaUPNSuffix = "edsaUPNSuffix";
		public const string edsaUseDCFromAnotherSite = "edsaUseDCFromAnotherSite";
		public const string edsaUseDESEncryptionTypesForThisAccount = "edsaUseDESEncryptionTypesForThisAccount";
		public const string edsaUseOverrideAccount = "edsaUseOverrideAccount";
		public const string edsaUserCannotChangePassword = "edsaUserCannotChangePassword";
		public const string edsaVirtualSchemaVersionGUID = "edsaVirtualSchemaVersionGUID";
		public const string edsaWhenChangedInAD = "edsaWhenChangedInAD";
		public const string edsaWorkflowDefinition = "edsaWorkflowDefinition";
		public const string edsaWorkflowIsDisabled = "edsaWorkflowIsDisabled";
		public const string edsaWorkflowParameters = "edsaWorkflowParameters";
		public const string edsaWorkflowPriority = "edsaWorkflowPriority";
		public const string edsaWorkflowScheduleSettings = "edsaWorkflowScheduleSettings";
		public const string edsaWorkstationAccount = "edsaWorkstationAccount";
		public const string edsaXMLDefinition = "edsaXMLDefinition";
		public const string edsaXMLSchedule = "edsaXMLSchedule";
		/// <summary>
		/// The "edsva" family starts here. Most of its values are the identifier text verbatim. A
		/// number of them instead use hyphen-separated segments, which the identifiers drop; the
		/// comments below point those out.
		/// </summary>
		public const string edsvaAccessTemplateDN = "edsvaAccessTemplateDN";
		public const string edsvaADLDSLicenseUsersLeft = "edsvaADLDSLicenseUsersLeft";
		public const string edsvaAPODN = "edsvaAPODN";
        /// <summary>
        /// Compare with edsaAccountName: this is the "edsva" form. The two values differ only in
        /// the "v".
        /// </summary>
        public const string edsvaAccountName = "edsvaAccountName"; 
		public const string edsvaADAMPartitions = "edsvaADAMPartitions";
		public const string edsvaADAMPartitionUsersCount = "edsvaADAMPartitionUsersCount";
		public const string edsvaAllowSubtreeDeletion = "edsvaAllowSubtreeDeletion";
		public const string edsvaAPOLinksEffective = "edsvaAPOLinksEffective";
		public const string edsvaApplicationApprovalFlags = "edsvaApplicationApprovalFlags";
		public const string edsvaApprovalByPrimaryOwnerRequired = "edsvaApprovalByPrimaryOwnerRequired";
		public const string edsvaARServices = "edsvaARServices";
		public const string edsvaArsLanguage = "edsvaArsLanguage";
		public const string edsvaArsLanguageEnglishName = "edsvaArsLanguageEnglishName";
		public const string edsvaATLinksEffective = "edsvaATLinksEffective";
		public const string edsvaAttestationReviewDynamicInfo = "edsvaAttestationReviewDynamicInfo";
		/// <summary>
		/// Although the identifier has no hyphens, the value is
		/// "edsva-AttestationReview-OrphanCleanup". The neighbouring AttestationReview constants
		/// use no hyphens at all. Concatenating "edsva" with the segment names, or deriving the
		/// text from the identifier, would not produce this value.
		/// </summary>
		public const string edsvaAttestationReviewOrphanCleanup = "edsva-AttestationReview-OrphanCleanup";
		public const string edsvaAttestationReviewRunNow = "edsvaAttestationReviewRunNow";
		public const string edsvaAttestationReviewServiceDnsName = "edsvaAttestationReviewServiceDnsName";
		public const string edsvaAttestationReviewXsltStylesheet = "edsvaAttestationReviewXsltStylesheet";
		public const string edsvaAttestationReviewReportXml = "edsvaAttestationReviewReportXml";
		public const string edsvaAttestationReviews = "edsvaAttestationReviews";
		public const string edsvaCanBePromoted = "edsvaCanBePromoted";
		public const string edsvaCanHaveSubscribers = "edsvaCanHaveSubscribers";
		public const string edsvaCanBeUnsubscribed = "edsvaCanBeUnsubscribed";
		public const string edsvaCanBeDemoted = "edsvaCanBeDemoted";
		public const string edsvaCheckPermissions = "edsvaCheckPermissions";
		public const string edsvaClientHost = "edsvaClientHost";
		public const string edsvaClientLocale = "edsvaClientLocale";
		public const string edsvaClientSid = "edsvaClientSid";
		public const string edsvaClientSite = "edsvaClientSite";
		public const string edsvaClientVersion = "edsvaClientVersion";
		public const string edsvaConfigurationDatabase = "edsvaConfigurationDatabase";
		public const string edsvaCopyCount = "edsvaCopyCount";
		public const string edsvaCreateCount = "edsvaCreateCount";
		public const string edsvaCurrentServiceObjectDN = "edsvaCurrentServiceObjectDN";
		public const string edsvaDeleteCount = "edsvaDeleteCount";
		public const string edsvaDeletedObjectsContainerDN = "edsvaDeletedObjectsContainerDN";
		public const string edsvaDeprovisionCommands = "edsvaDeprovisionCommands";
		public const string edsvaDeprovisionDeletionDate = "edsvaDeprovisionDeletionDate";
		public const string edsvaDeprovisioningReportXsltStylesheet = "edsvaDeprovisioningReportXsltStylesheet";
		public const string edsvaDeprovisionReportXML = "edsvaDeprovisionReportXML";
		public const string edsvaDeprovisionStatus = "edsvaDeprovisionStatus";
		public const string edsvaDeprovisionType = "edsvaDeprovisionType";
		public const string edsvaDomainDN = "edsvaDomainDN";
		public const string edsvaDomainDNS = "edsvaDomainDNS";
		public const string edsvaDomainPercentLoaded = "edsvaDomainPercentLoaded";
		public const string edsvaDomainStatus = "edsvaDomainStatus";
		public const string edsvaDisconnectNow = "edsvaDisconnectNow";
		public const string edsvaEnableDynamicScopeRecalculation = "edsvaEnableDynamicScopeRecalculation";
		public const string edsvaExchangeProperties = "edsvaExchangeProperties";
		public const string edsvaExchHomeServerDN = "edsvaExchHomeServerDN";
		public const string edsvaExecuteNow = "edsvaExecuteNow";
		public const string edsvaHistoryReportXsltStylesheet = "edsvaHistoryReportXsltStylesheet";
		public const string edsvaFunctionsList = "edsvaFunctionsList";
		public const string edsvaFriendlyName = "edsvaFriendlyName";
		public const string edsvaHomeDirectoryNetShare = "edsvaHomeDirectoryNetShare";
		public const string edsvaHomeDirectorySecurityDescriptor = "edsvaHomeDirectorySecurityDescriptor";
		public const string edsvaInternalXMLContent = "edsvaInternalXMLContent";
		public const string edsvaIsADAMAlreadyUsed = "edsvaIsADAMAlreadyUsed";
		public const string edsvaIsCurrentSession = "edsvaIsCurrentSession";
		public const string edsvaIsDeletedObjectsContainer = "edsvaIsDeletedObjectsContainer";
		public const string edsvaIsEDMAdmin = "edsvaIsEDMAdmin";
		/// <summary>
		/// Like the other hyphenated "edsva" names, the value inserts a hyphen after "edsva". So
		/// the identifier edsvaIsIndirectMembership maps to "edsva-IsIndirectMembership", while its
		/// neighbour edsvaIsInErroneousState has no hyphen.
		/// </summary>
		public const string edsvaIsIndirectMembership = "edsva-IsIndirectMembership";
		public const string edsvaIsInErroneousState = "edsvaIsInErroneousState";
		public const string edsvaIsObjectHistoryEnabled = "edsvaIsObjectHistoryEnabled";
		/// <summary>
		/// Hyphenated like edsvaIsIndirectMembership: the value is "edsva-IsPrimaryGroup". The
		/// entries on either side are unhyphenated.
		/// </summary>
		public const string edsvaIsPrimaryGroup = "edsva-IsPrimaryGroup";
		public const string edsvaIsReadyToExecute = "edsvaIsReadyToExecute";
		public const string edsvaIsReadyToTerminate = "edsvaIsReadyToTerminate";
		public const string edsvaIsRestoreEnabled = "edsvaIsRestoreEnabled";
		public const string edsvaIsServerAccount = "edsvaIsServerAccount";
		public const string edsvaLastAccessTime = "edsvaLastAccessTime";
		public const string edsvaLastKnownParentManagedUnits = "edsvaLastKnownParentManagedUnits";
		public const string edsvaLicenseExpirationWarningPeriod = "edsvaLicenseExpirationWarningPeriod";
        public const string edsvaLicenseHasExpirationDate = "edsvaLicenseHasExpirationDate";
        public const string edsvaLicenseType = "edsvaLicenseType";
		public const string edsvaLicenseUsersLeft = "edsvaLicenseUsersLeft";
		public const string edsvaLogCurrentSize = "edsvaLogCurrentSize";
		public const string edsvaLogCurrentSizeBytes = "edsvaLogCurrentSizeBytes";
		public const string edsvaMasterAccount = "edsvaMasterAccount";
		public const string edsvaMHDatabase = "edsvaMHDatabase";
		public const string edsvaModifyCount = "edsvaModifyCount";
		public const string edsvaMoveCount = "edsvaMoveCount";
		public const string edsvaMoveTargets = "edsvaMoveTargets";
		/// <summary>
		/// The "edsva-MsExch-" run starts here. Each identifier removes the two hyphens of its
		/// value: edsvaMsExchApplyEmailAddressPolicy holds "edsva-MsExch-ApplyEmailAddressPolicy".
		/// To find a constant from a string seen elsewhere, delete the hyphens and compare, taking
		/// care with the casing exceptions noted below.
		/// </summary>
		public const string edsvaMsExchActiveMailboxServerName = "edsva-MsExch-ActiveMailboxServerName";
		public const string edsvaMsExchApplyEmailAddressPolicy = "edsva-MsExch-ApplyEmailAddressPolicy";
		public const string edsvaMsExchResourceCustomProperties = "edsva-MsExch-ResourceCustomProperties";
        public const string edsvaMsExchCreateLinkedMailbox = "edsva-MsExch-CreateLinkedMailbox";
        public const string edsvaMsExchCreateSharedMailbox = "edsva-MsExch-CreateSharedMailbox";
        public const string edsvaMsExchCreateEquipmentMailbox = "edsva-MsExch-CreateEquipmentMailbox";
        public const string edsvaMsExchCreateRoomMailbox = "edsva-MsExch-CreateRoomMailbox";
        public const string edsvaMsExchConvertToLinkedMailbox = "edsva-MsExch-ConvertToLinkedMailbox";
        public const string edsvaMsExchEnableResourceBookingAttendant = "edsva-MsExch-EnableResourceBookingAttendant";
        /// <summary>
        /// From this entry through the linked credential password, the value uses a lowercase
        /// "msExch" while the identifier keeps "MsExch". For instance,
        /// edsvaMsExchLinkedMasterAccountSID holds "edsva-msExch-LinkedMasterAccountSID". A
        /// case-sensitive match that assumes the identifier's casing will fail for these seven
        /// names.
        /// </summary>
        public const string edsvaMsExchLinkedMasterAccountSID = "edsva-msExch-LinkedMasterAccountSID";
        public const string edsvaMsExchLinkedMasterAccountDN = "edsva-msExch-LinkedMasterAccountDN";
        public const string edsvaMsExchLinkedMasterAccountLogonName = "edsva-msExch-LinkedMasterAccountLogonName";
        public const string edsvaMsExchLinkedDomainControllerFQDN = "edsva-msExch-LinkedDomainControllerFQDN";
        public const string edsvaMsExchLinkedDomainFQDN = "edsva-msExch-LinkedDomainFQDN";
        public const string edsvaMsExchLinkedCredentialLogonName = "edsva-msExch-LinkedCredentialLogonName";
        public const string edsvaMsExchLinkedCredentialPassword = "edsva-msExch-LinkedCredentialPassword";
		/// <summary>
		/// The run returns to the capitalised "MsExch" segment here. Values are "edsva-MsExch-"
		/// followed by the rest of the identifier.
		/// </summary>
		public const string edsvaMsExchMailboxDatabasesConfigID = "edsva-MsExch-MailboxDatabasesConfigID";
		public const string edsvaMsExchMailboxDatabasesXML = "edsva-MsExch-MailboxDatabasesXML";
		public const string edsvaMsExchMailboxType = "edsva-MsExch-MailboxType";
		public const string edsvaMsExchMailboxTypeDescription = "edsva-MsExch-MailboxTypeDescription";
		public const string edsvaMsExchRemoveMoveRequest = "edsva-MsExch-RemoveMoveRequest";

		/// <summary>
		/// Paired with edsvaMsExchRemoveMoveRequest above. Both follow the "edsva-MsExch-" pattern
		/// with the remainder copied from the identifier.
		/// </summary>
		public const string edsvaMsExchMoveRequestStatus = "edsva-MsExch-MoveRequestStatus";

		/// <summary>
		/// The protocol settings names carry two more hyphenated segments after "ProtocolSettings".
		/// For example, edsvaMsExchProtocolSettingsActiveSyncEnable holds
		/// "edsva-MsExch-ProtocolSettings-ActiveSync-Enable". The identifier joins all five
		/// segments without separators.
		/// </summary>
		public const string edsvaMsExchProtocolSettingsActiveSyncEnable = "edsva-MsExch-ProtocolSettings-ActiveSync-Enable";
		public const string edsvaMsExchProtocolSettingsActiveSyncPolicyDN = "edsva-MsExch-ProtocolSettings-ActiveSync-PolicyDN";
		public const string edsvaMsExchProtocolSettingsMAPIEnable = "edsva-MsExch-ProtocolSettings-MAPI-Enable";
		public const string edsvaMsExchProtocolSettingsIMAP4Config = "edsva-MsExch-ProtocolSettings-IMAP4-Config";
		public const string edsvaMsExchProtocolSettingsIMAP4Enable = "edsva-MsExch-ProtocolSettings-IMAP4-Enable";
		public const string edsvaMsExchProtocolSettingsPOP3Config = "edsva-MsExch-ProtocolSettings-POP3-Config";
		public const string edsvaMsExchProtocolSettingsPOP3Enable = "edsva-MsExch-ProtocolSettings-POP3-Enable";
		public const string edsvaMsExchProtocolSettingsOMAEnable = "edsva-MsExch-ProtocolSettings-OMA-Enable";
		public const string edsvaMsExchProtocolSettingsOWAEnable = "edsva-MsExch-ProtocolSettings-OWA-Enable";
		public const string edsvaMsExchProtocolSettingsOWAPolicyDN = "edsva-MsExch-ProtocolSettings-OWA-PolicyDN";
        /// <summary>
        /// This plain "msExch" name sits inside the hyphenated "edsva" run. Its value has no prefix
        /// or hyphens, unlike the surrounding entries. Its neighbour
        /// edsvaMsExchProtocolSettingsOWAPolicyDN is a different attribute.
        /// </summary>
        public const string msExchOWAPolicy = "msExchOWAPolicy";
        /// <summary>
        /// The same five-segment hyphen pattern as the other protocol settings values, with
        /// "UpToDateNotifications" as the protocol segment.
        /// </summary>
        public const string edsvaMsExchProtocolSettingsUpToDateNotificationsEnable = "edsva-MsExch-ProtocolSettings-UpToDateNotifications-Enable";

        /// <summary>
        /// The value is "edsva-MsExch-ResourceCapacity". It is distinct from the unprefixed
        /// msExchResourceCapacity declared in the "msExch" run below.
        /// </summary>
        public const string edsvaMsExchResourceCapacity = "edsva-MsExch-ResourceCapacity";

		public const string edsvaMsExchSharedMailboxUsers = "edsva-MsExch-SharedMailboxUsers";

		/// <summary>
		/// The unified messaging names use a third segment, "UM", so the value reads
		/// "edsva-MsExch-UM-" followed by the rest. For example, edsvaMsExchUMPINReset holds
		/// "edsva-MsExch-UM-PINReset". The identifier keeps "UM" directly after "MsExch".
		/// </summary>
		public const string edsvaMsExchUMIsEnabled = "edsva-MsExch-UM-IsEnabled";
		public const string edsvaMsExchUMEnable = "edsva-MsExch-UM-Enable";
		public const string edsvaMsExchUMDisable = "edsva-MsExch-UM-Disable";
		public const string edsvaMsExchUMPINReset = "edsva-MsExch-UM-PINReset";
        public const string edsvaMsExchUMMailboxPolicyDN = "edsva-MsExch-UM-MailboxPolicyDN";
		public const string edsvaMsExchUMPIN = "edsva-MsExch-UM-PIN";
		public const string edsvaMsExchUMPINResetOnFirstLogon = "edsva-MsExch-UM-PINResetOnFirstLogon";
		public const string edsvaMsExchUMExtensionNumbers = "edsva-MsExch-UM-ExtensionNumbers";
		public const string edsvaMsExchUMSIPAddress = "edsva-MsExch-UM-SIPAddress";
		public const string edsvaMsExchUMLockedOut = "edsva-MsExch-UM-LockedOut";
		public const string edsvaMsExchUMAutomaticSpeechRecognitionEnabled = "edsva-MsExch-UM-AutomaticSpeechRecognitionEnabled";
		public const string edsvaMsExchUMCallsFromNonUsersAllowed = "edsva-MsExch-UM-CallsFromNonUsersAllowed";
        public const string edsvaMsExchUMFaxEnabled = "edsva-MsExch-UM-FaxEnabled";
		public const string edsvaMsExchUMAnonymousCallersCanLeaveMessages = "edsva-MsExch-UM-AnonymousCallersCanLeaveMessages";
		public const string edsvaMsExchUMCallAnsweringRulesEnabled = "edsva-MsExch-UM-CallAnsweringRulesEnabled";
        public const string edsvaMsExchUMOperatorExtensionNumber = "edsva-MsExch-UM-OperatorExtensionNumber";
        public const string edsvaMsExchUMDialPlanDN = "edsva-MsExch-UM-DialPlanDN";

		/// <summary>
		/// The scheduling and booking names start here. Most follow the two-hyphen pattern, but the
		/// names ending in DN put one more hyphen before "DN". See the next entry.
		/// </summary>
		public const string edsvaMsExchAllBookInPolicy = "edsva-MsExch-AllBookInPolicy";
		/// <summary>
		/// Here the identifier ends "PolicyDN" but the value ends "Policy-DN". Compare
		/// edsvaMsExchUMMailboxPolicyDN above, whose value has no hyphen before "DN". The same
		/// extra hyphen appears in RequestInPolicy-DN, ResourceDelegates-DN and
		/// RequestOutOfPolicy-DN.
		/// </summary>
		public const string edsvaMsExchBookInPolicyDN = "edsva-MsExch-BookInPolicy-DN";
		public const string edsvaMsExchAllRequestInPolicy = "edsva-MsExch-AllRequestInPolicy";
		public const string edsvaMsExchRequestInPolicyDN = "edsva-MsExch-RequestInPolicy-DN";
		public const string edsvaMsExchAllowConflicts = "edsva-MsExch-AllowConflicts";
		public const string edsvaMsExchAllowRecurringMeetings = "edsva-MsExch-AllowRecurringMeetings";
		public const string edsvaMsExchScheduleOnlyDuringWorkHours = "edsva-MsExch-ScheduleOnlyDuringWorkHours";
		public const string edsvaMsExchEnforceSchedulingHorizon = "edsva-MsExch-EnforceSchedulingHorizon";
		public const string edsvaMsExchBookingWindowInDays = "edsva-MsExch-BookingWindowInDays";
		public const string edsvaMsExchMaximumDurationInMinutes = "edsva-MsExch-MaximumDurationInMinutes";
		public const string edsvaMsExchMaximumConflictInstances = "edsva-MsExch-MaximumConflictInstances";
		public const string edsvaMsExchConflictPercentageAllowed = "edsva-MsExch-ConflictPercentageAllowed";
		/// <summary>
		/// The value is "edsva-MsExch-ResourceDelegates-DN", with a hyphen before "DN" that the
		/// identifier does not show.
		/// </summary>
		public const string edsvaMsExchResourceDelegatesDN = "edsva-MsExch-ResourceDelegates-DN";
		public const string edsvaMsExchForwardRequestsToDelegates = "edsva-MsExch-ForwardRequestsToDelegates";
		public const string edsvaMsExchAllRequestOutOfPolicy = "edsva-MsExch-AllRequestOutOfPolicy";
		/// <summary>
		/// The value ends "RequestOutOfPolicy-DN". As with the other DN names in this block, there
		/// is a hyphen before the suffix.
		/// </summary>
		public const string edsvaMsExchRequestOutOfPolicyDN = "edsva-MsExch-RequestOutOfPolicy-DN";
		public const string edsvaMsExchDeleteAttachments = "edsva-MsExch-DeleteAttachments";
		public const string edsvaMsExchDeleteComments = "edsva-MsExch-DeleteComments";
		public const string edsvaMsExchDeleteSubject = "edsva-MsExch-DeleteSubject";
		public const string edsvaMsExchDeleteNonCalendarItems = "edsva-MsExch-DeleteNonCalendarItems";
		public const string edsvaMsExchAddOrganizerToSubject = "edsva-MsExch-AddOrganizerToSubject";
		public const string edsvaMsExchRemovePrivateProperty = "edsva-MsExch-RemovePrivateProperty";
		public const string edsvaMsExchOrganizerInfo = "edsva-MsExch-OrganizerInfo";
		public const string edsvaMsExchAddAdditionalResponse = "edsva-MsExch-AddAdditionalResponse";
		public const string edsvaMsExchAdditionalResponse = "edsva-MsExch-AdditionalResponse";
		public const string edsvaMsExchTentativePendingApproval = "edsva-MsExch-TentativePendingApproval";

		/// <summary>
		/// The retention names start here. The DN entry again has a hyphen before "DN"
		/// ("edsva-MsExch-RetentionPolicy-DN"). The remaining retention values use only the two
		/// standard hyphens.
		/// </summary>
		public const string edsvaMsExchRetentionPolicyDN = "edsva-MsExch-RetentionPolicy-DN";
		public const string edsvaMsExchRetentionHoldEnabled = "edsva-MsExch-RetentionHoldEnabled";
		public const string edsvaMsExchStartDateForRetentionHold = "edsva-MsExch-StartDateForRetentionHold";
		public const string edsvaMsExchEndDateForRetentionHold = "edsva-MsExch-EndDateForRetentionHold";
		public const string edsvaMsExchLitigationHoldEnabled = "edsva-MsExch-LitigationHoldEnabled";
		public const string edsvaMsExchRetentionUrl = "edsva-MsExch-RetentionUrl";
		public const string edsvaMsExchRetentionComment = "edsva-MsExch-RetentionComment";

		/// <summary>
		/// The unhyphenated "edsva" names resume here. Values equal identifiers until the next
		/// hyphenated group.
		/// </summary>
		public const string edsvaNamingContextDN = "edsvaNamingContextDN";
		public const string edsvaNamingContextType = "edsvaNamingContextType";
		public const string edsvaNestedAccessTemplate = "edsvaNestedAccessTemplate";
		public const string edsvaNetShareSecurityDescriptor = "edsvaNetShareSecurityDescriptor";
		public const string edsvaNetShareDescription = "edsvaNetShareDescription";
		public const string edsvaNetShareUsersLimit = "edsvaNetShareUsersLimit";
		public const string edsvaNextRunTime = "edsvaNextRunTime";
		public const string edsvaNotificationTemplatesXML = "edsvaNotificationTemplatesXML";
		public const string edsvaObjectHistory = "edsvaObjectHistory";
		public const string edsvaObjectHistoryXsltStylesheet = "edsvaObjectHistoryXsltStylesheet";
		public const string edsvaObjectsAffectedByPolicy = "edsvaObjectsAffectedByPolicy";
		public const string edsvaObjectsStatistics = "edsvaObjectsStatistics";
		public const string edsvaObjectTag = "edsvaObjectTag";
		/// <summary>
		/// This is the XSLT half of the OneView pair. Its XML partner, edsvaOneViewReportXML, is
		/// declared in the "edsa" run near the top.
		/// </summary>
		public const string edsvaOneViewReportXSLT = "edsvaOneViewReportXSLT";
		public const string edsvaOperationCount = "edsvaOperationCount";
		public const string edsvaOperationTargetInfo = "edsvaOperationTargetInfo";
		public const string edsvaOwnerType = "edsvaOwnerType";
		public const string edsvaOwnerTypeDescription = "edsvaOwnerTypeDescription";
		public const string edsvaParentCanonicalName = "edsvaParentCanonicalName";
		public const string edsvaParentContainerDN = "edsvaParentContainerDN";
		public const string edsvaParentDN = "edsvaParentDN";
		public const string edsvaPolicyObjectsEffective = "edsvaPolicyObjectsEffective";
		public const string edsvaPolicyScriptParameterDefinitions = "edsvaPolicyScriptParameterDefinitions";
		public const string edsvaPolicyTypeXMLDefinition = "edsvaPolicyTypeXMLDefinition";
		public const string edsvaPowerShellDebugTraceOutput = "edsvaPowerShellDebugTraceOutput";
		/// <summary>
		/// This is the "edsva" twin of edsaPreferredDC, and the value differs by the "v".
		/// edsvaPreferredSite and edsvaSelectDCOption nearby follow the same pattern against their
		/// "edsa" twins.
		/// </summary>
		public const string edsvaPreferredDC = "edsvaPreferredDC";
		public const string edsvaPreferredSite = "edsvaPreferredSite";
		public const string edsvaPreservedObjectsAtReplication = "edsvaPreservedObjectsAtReplication";
		public const string edsvaPrintableName = "edsvaPrintableName";
		public const string edsvaProtectFromDeletion = "edsvaProtectFromDeletion";
		public const string edsvaProxyUsers = "edsvaProxyUsers";
        public const string edsvaPublicProductVersion = "edsvaPublicProductVersion";
        /// <summary>
        /// The Obsolete attribute has no message and no error flag. Any code referencing
        /// edsvaPublished still compiles, but the compiler issues an obsolete-member warning at
        /// each use. The constant's value is unaffected and is still inlined into callers.
        /// </summary>
        [System.Obsolete]
        public const string edsvaPublished = "edsvaPublished";
		public const string edsvaReevaluateReviewData = "edsvaReevaluateReviewData";
		public const string edsvaRenameCount = "edsvaRenameCount";
		public const string edsvaReplicationForceStandalone = "edsvaReplicationForceStandalone";
		public const string edsvaReplicationMALoginTimeout = "edsvaReplicationMALoginTimeout";
		public const string edsvaResyncNativeSecurity = "edsvaResyncNativeSecurity";
		public const string edsvaRestoreObject = "edsvaRestoreObject";
		public const string edsvaRestoreTree = "edsvaRestoreTree";
		public const string edsvaRunHistoryReportXML = "edsvaRunHistoryReportXML";
		public const string edsvaScheduleDescription = "edsvaScheduleDescription";
		/// <summary>
		/// The value is "edsva-ScheduledLink-EndTime". Both this and the StartTime entry below use
		/// two hyphens, dropped from their identifiers.
		/// </summary>
		public const string edsvaScheduledLinkEndTime = "edsva-ScheduledLink-EndTime";
		public const string edsvaScheduledLinkStartTime = "edsva-ScheduledLink-StartTime";
		/// <summary>
		/// Three hyphenated segments: "edsva-ScheduledOperation-PollingInterval".
		/// </summary>
		public const string edsvaScheduledOperationPollingInterval = "edsva-ScheduledOperation-PollingInterval";
        public const string edsvaScriptModuleIDsXML = "edsvaScriptModuleIDsXML";
		public const string edsvaSearchCount = "edsvaSearchCount";
		public const string edsvaSecObjectDN = "edsvaSecObjectDN";
		public const string edsvaSecondaryOwners = "edsvaSecondaryOwners";
		public const string edsvaSecondaryOwnersCanUpdateMembershipList = "edsvaSecondaryOwnersCanUpdateMembershipList";
		public const string edsvaSecondaryOwnerGUIDs = "edsvaSecondaryOwnerGUIDs";
		public const string edsvaSelectDCOption = "edsvaSelectDCOption";
		public const string edsvaSelfServiceCurrentInfo = "edsvaSelfServiceCurrentInfo";
		public const string edsvaSendAsTrustees = "edsvaSendAsTrustees";
		public const string edsvaSendMail = "edsvaSendMail";
		public const string edsvaServerNameToExecute = "edsvaServerNameToExecute";
		public const string edsvaServicesAndStatuses = "edsvaServicesAndStatuses";
		public const string edsvaSQLServerVersion = "edsvaSQLServerVersion";
		public const string edsvaStartWorkflow = "edsvaStartWorkflow";
		public const string edsvaTaskStateString = "edsvaTaskStateString";

		/// <summary>
		/// The two temporal membership names both use hyphens:
		/// "edsva-TemporalGroupMemberships-Disable" and "edsva-TemporalGroupMemberships-Service".
		/// </summary>
		public const string edsvaTemporalGroupMembershipsDisable = "edsva-TemporalGroupMemberships-Disable";
		public const string edsvaTemporalGroupMembershipsService = "edsva-TemporalGroupMemberships-Service";

		public const string edsvaTerminateWorkflowInstance = "edsvaTerminateWorkflowInstance";
		public const string edsvaTokenGroups = "edsvaTokenGroups";
		public const string edsvaTrackingItemCount = "edsvaTrackingItemCount";
		public const string edsvaTrackingMaxItemAge = "edsvaTrackingMaxItemAge";
		public const string edsvaTrackingMaxItemCount = "edsvaTrackingMaxItemCount";
		public const string edsvaTrackingRetentionOption = "edsvaTrackingRetentionOption";
		public const string edsvaTrackingTotalSize = "edsvaTrackingTotalSize";
		public const string edsvaUnDeprovision = "edsvaUnDeprovision";
		/// <summary>
		/// Among the UnDeprovision names, only this one is hyphenated:
		/// "edsva-UnDeprovision-AllowPasswordReset". The others, such as edsvaUnDeprovisionCommand
		/// and edsvaUnDeprovisionStatus, are plain concatenations.
		/// </summary>
		public const string edsvaUnDeprovisionAllowPasswordReset = "edsva-UnDeprovision-AllowPasswordReset";
		public const string edsvaUnDeprovisionCommand = "edsvaUnDeprovisionCommand";
		public const string edsvaUnDeprovisionStatus = "edsvaUnDeprovisionStatus";
		public const string edsvaUnDeprovisionReportXML = "edsvaUnDeprovisionReportXML";
		public const string edsvaUnDeprovisionReportXSLT = "edsvaUnDeprovisionReportXSLT";
		public const string edsvaUnmanagedUsersMaxCount = "edsvaUnmanagedUsersMaxCount";
		public const string edsvaUseDCFromAnotherSite = "edsvaUseDCFromAnotherSite";
		public const string edsvaUserActivity = "edsvaUserActivity";
		public const string edsvaUserActivityXsltStylesheet = "edsvaUserActivityXsltStylesheet";
		public const string edsvaUserDN = "edsvaUserDN";
		public const string edsvaUserMustChangePasswordAtNextLogon = "edsvaUserMustChangePasswordAtNextLogon";
        public const string edsvaWorkflowRunParameterDefinitions = "edsvaWorkflowRunParameterDefinitions";
        public const string edsvaWorkflowRunParameterValues = "edsvaWorkflowRunParameterValues";
		/// <summary>
		/// The identifier spells "DirSync" with a capital S but the value spells "Dirsync" with a
		/// lowercase s. Deriving the string from the member name gives
		/// "edsvaXMLDirSyncDCsForDomains", which does not equal the value under a case-sensitive
		/// comparison. The sibling edsvaXMLOperationalDCsForDomains matches its identifier exactly.
		/// </summary>
		public const string edsvaXMLDirSyncDCsForDomains = "edsvaXMLDirsyncDCsForDomains";
		public const string edsvaXMLOperationalDCsForDomains = "edsvaXMLOperationalDCsForDomains";
		public const string edsvaXMLPolicyCheckReport = "edsvaXMLPolicyCheckReport";
		public const string extraColumns = "extraColumns";
		/// <summary>
		/// Fifteen numbered constants run from extensionAttribute1 through extensionAttribute15. No
		/// array or lookup groups them. Code that needs the nth one can concatenate
		/// "extensionAttribute" with n: for n = 7 that gives "extensionAttribute7", equal to the
		/// extensionAttribute7 constant. This only holds for 1 through 15, since no other numbers
		/// are declared.
		/// </summary>
		public const string extensionAttribute1 = "extensionAttribute1";
		public const string extensionAttribute2 = "extensionAttribute2";
		public const string extensionAttribute3 = "extensionAttribute3";
		public const string extensionAttribute4 = "extensionAttribute4";
		public const string extensionAttribute5 = "extensionAttribute5";
		public const string extensionAttribute6 = "extensionAttribute6";
		public const string extensionAttribute7 = "extensionAttribute7";
		public const string extensionAttribute8 = "extensionAttribute8";
		public const string extensionAttribute9 = "extensionAttribute9";
		public const string extensionAttribute10 = "extensionAttribute10";
		public const string extensionAttribute11 = "extensionAttribute11";
		public const string extensionAttribute12 = "extensionAttribute12";
		public const string extensionAttribute13 = "extensionAttribute13";
		public const string extensionAttribute14 = "extensionAttribute14";
		public const string extensionAttribute15 = "extensionAttribute15";
		public const string foreignSecurityPrincipal = "foreignSecurityPrincipal";
		public const string fromEntry = "fromEntry";
		public const string garbageCollPeriod = "garbageCollPeriod";
		public const string governsID = "governsID";
		public const string groupType = "groupType";
		public const string homeMDB = "homeMDB";
		public const string homeDirectory = "homeDirectory";
		public const string homeDrive = "homeDrive";
		public const string highestCommittedUSN = "highestCommittedUSN";
		public const string iconPath = "iconPath";
		public const string info = "info";
		public const string invocationId = "invocationId";
		public const string isCriticalSystemObject = "isCriticalSystemObject";
		public const string isDefunct = "isDefunct";
		public const string isDeleted = "isDeleted";
		public const string isMemberOfPartialAttributeSet = "isMemberOfPartialAttributeSet";
		public const string isRecycled = "isRecycled";
		public const string isSingleValue = "isSingleValue";
		public const string keywords = "keywords";
		public const string lastLogoff = "lastLogoff";
		public const string lastLogon = "lastLogon";
		public const string lastLogonTimestamp = "lastLogonTimestamp";
		public const string lastKnownParent = "lastKnownParent";
		public const string lastSetTime = "lastSetTime";
		public const string lDAPDisplayName = "lDAPDisplayName";
		public const string legacyExchangeDN = "legacyExchangeDN";
		public const string linkID = "linkID";
		public const string lockoutTime = "lockoutTime";
		public const string lSACreationTime = "lSACreationTime";
		public const string mailNickname = "mailNickname";
		public const string manager = "manager";
		public const string managedBy = "managedBy";
		public const string managedObjects = "managedObjects";
		public const string maxPwdAge = "maxPwdAge";
		public const string maxRenewAge = "maxRenewAge";
		public const string maxTicketAge = "maxTicketAge";
		public const string mail = "mail";
		public const string mDBOverHardQuotaLimit = "mDBOverHardQuotaLimit";
		public const string mDBOverQuotaLimit = "mDBOverQuotaLimit";
		public const string mDBStorageQuota = "mDBStorageQuota";
		public const string mDBUseDefaults = "mDBUseDefaults";
		public const string member = "member";
		public const string memberOf = "memberOf";
		public const string minPwdAge = "minPwdAge";
		public const string minTicketAge = "minTicketAge";
		public const string modifiedCountAtLastProm = "modifiedCountAtLastProm";
		/// <summary>
		/// The "msDS" values are hyphenated in two different ways. This one and msDSLastKnownRDN,
		/// msDSUserAccountControlComputed, msDSUserAccountDisabled and msDSUserDontExpirePassword
		/// begin "msDS-". msDSUserAccountAutoLocked, msDSUserEncryptedTextPasswordAllowed and
		/// msDSUserPasswordNotRequired begin "ms-DS-". In every case the identifier drops all
		/// hyphens.
		/// </summary>
		public const string msDSCachedMembershipTimeStamp = "msDS-Cached-Membership-Time-Stamp";
		public const string msDSLastKnownRDN = "msDS-LastKnownRDN";
		/// <summary>
		/// The value begins "ms-DS-", with a hyphen between "ms" and "DS", unlike the "msDS-"
		/// entries around it. Do not normalise it to match its neighbours.
		/// </summary>
		public const string msDSUserAccountAutoLocked = "ms-DS-UserAccountAutoLocked";
		/// <summary>
		/// The hyphens split each word: the value is "msDS-User-Account-Control-Computed". Compare
		/// msDSUserAccountDisabled below, whose value keeps "UserAccountDisabled" as one segment.
		/// </summary>
		public const string msDSUserAccountControlComputed = "msDS-User-Account-Control-Computed";
		public const string msDSUserAccountDisabled = "msDS-UserAccountDisabled";
		public const string msDSUserDontExpirePassword = "msDS-UserDontExpirePassword";
		public const string msDSUserEncryptedTextPasswordAllowed = "ms-DS-UserEncryptedTextPasswordAllowed";
		public const string msDSUserPasswordNotRequired = "ms-DS-UserPasswordNotRequired";
		/// <summary>
		/// The unprefixed "msExch" names start here. Their values match their identifiers exactly,
		/// with no hyphens.
		/// </summary>
		public const string msExchDynamicDLFilter = "msExchDynamicDLFilter";
		public const string msExchMailboxGuid = "msExchMailboxGuid";
		public const string msExchMailboxSecurityDescriptor = "msExchMailboxSecurityDescriptor";
		public const string msExchPoliciesIncluded = "msExchPoliciesIncluded";
		public const string msExchPoliciesExcluded = "msExchPoliciesExcluded";
		public const string msExchPolicyOrder = "msExchPolicyOrder";
		public const string msExchPolicyOptionList = "msExchPolicyOptionList";
		public const string msExchMasterAccountSid = "msExchMasterAccountSid";
		public const string msExchMailboxTemplateLink = "msExchMailboxTemplateLink";
		public const string msExchMobileMailboxPolicyLink = "msExchMobileMailboxPolicyLink";
		public const string msExchOmaAdminWirelessEnable = "msExchOmaAdminWirelessEnable";
		public const string msExchOwningServer = "msExchOwningServer";
		public const string msExchRecipientTypeDetails = "msExchRecipientTypeDetails";
		public const string msExchRecipLimit = "msExchRecipLimit";
		public const string msExchRequireAuthToSendTo = "msExchRequireAuthToSendTo";
		public const string msExchResourceCapacity = "msExchResourceCapacity";
		public const string msExchResourceDisplay = "msExchResourceDisplay";
		public const string msExchResourcePropertySchema = "msExchResourcePropertySchema";
		public const string msExchHideFromAddressLists = "msExchHideFromAddressLists";
		public const string msExchHomeServerName = "msExchHomeServerName";
		/// <summary>
		/// This "edsva" name is declared inside the "msExch" run but follows the plain "edsva"
		/// spelling. Its value has no hyphens and equals the identifier.
		/// </summary>
		public const string edsvaExchServerVersion = "edsvaExchServerVersion";
		public const string msExchUserAccountControl = "msExchUserAccountControl";
		public const string msExchUMTemplateLink = "msExchUMTemplateLink";
		public const string msExchUMMailboxPolicyDialPlanLink = "msExchUMMailboxPolicyDialPlanLink";
		public const string msExchUMNumberingPlanDigits = "msExchUMNumberingPlanDigits";
		public const string msExchUMPinPolicyMinPasswordLength = "msExchUMPinPolicyMinPasswordLength";
		public const string msExchUMDialPlanURIType = "msExchUMDialPlanURIType";
		public const string name = "name";
		public const string nTMixedDomain = "nTMixedDomain";
		public const string nTSecurityDescriptor = "nTSecurityDescriptor";
		public const string objectCategory = "objectCategory";
		public const string objectClass = "objectClass";
		public const string objectGUID = "objectGUID";
		public const string objectSid = "objectSid";
		public const string oMSyntax = "oMSyntax";
		public const string ou = "ou";
		public const string owner = "owner";
		/// <summary>
		/// Unlike every other identifier here, this one starts with a capital letter. The value
		/// keeps that capital ("ParentObjectGUID"), so it is not a lower camel case name like
		/// objectGUID.
		/// </summary>
		public const string ParentObjectGUID = "ParentObjectGUID";
		public const string physicalDeliveryOfficeName = "physicalDeliveryOfficeName";
		public const string possibleInferiors = "possibleInferiors";
		public const string primaryGroupID = "primaryGroupID";
		public const string profilePath = "profilePath";
		public const string protocolSettings = "protocolSettings";
		public const string proxyAddresses = "proxyAddresses";
		public const string publicDelegates = "publicDelegates";
		public const string purportedSearch = "purportedSearch";
		public const string pwdLastSet = "pwdLastSet";
		public const string rDNAttID = "rDNAttID";
		public const string rangeLower = "rangeLower";
		public const string rangeUpper = "rangeUpper";
		public const string sAMAccountName = "sAMAccountName";
		public const string sAMAccountType = "sAMAccountType";
		public const string searchFlags = "searchFlags";
		public const string serialNumber = "serialNumber";
		public const string schemaIDGUID = "schemaIDGUID";
		public const string showInAddressBook = "showInAddressBook";
		public const string showInAdvancedViewOnly = "showInAdvancedViewOnly";
		public const string subClassOf = "subClassOf";
		public const string submissionContLength = "submissionContLength";
		public const string systemFlags = "systemFlags";
		public const string systemOnly = "systemOnly";
		public const string systemPossSuperiors = "systemPossSuperiors";
		public const string targetAddress = "targetAddress";
		public const string systemAuxiliaryClass = "systemAuxiliaryClass";
		public const string systemMayContain = "systemMayContain";
		public const string systemMustContain = "systemMustContain";
		public const string telephoneNumber = "telephoneNumber";
		public const string timeRefresh = "timeRefresh";
		public const string timeVolChange = "timeVolChange";
		public const string title = "title";
		public const string tokenGroups = "tokenGroups";
		public const string treatAsLeaf = "treatAsLeaf";
		public const string unauthOrig = "unauthOrig";
		/// <summary>
		/// The identifier starts "upn" in lowercase while the value is "uPNSuffixes" with a capital
		/// P and N. This is one of the few places where the member name cannot stand in for the
		/// value, whether through nameof or a case-sensitive comparison.
		/// </summary>
		public const string upnSuffixes = "uPNSuffixes";
		public const string userAccountControl = "userAccountControl";
		public const string userPassword = "userPassword";
		public const string userPrincipalName = "userPrincipalName";
		public const string whenChanged = "whenChanged";
		public const string whenCreated = "whenCreated";

		/// <summary>
		/// The "edsvaGF" names start here. Inside that range, "edsvaGFCG" names carry a second
		/// two-letter segment, and the schedule-related GF names are declared further down, after
		/// the "edsvaCG" block. All values in this range are unhyphenated copies of their
		/// identifiers.
		/// </summary>
		public const string edsvaGFIsGroupFamily = "edsvaGFIsGroupFamily";
		public const string edsvaGFSourceContainers = "edsvaGFSourceContainers";
		public const string edsvaGFGUIDSourceContainers = "edsvaGFGUIDSourceContainers";
		public const string edsvaGFGroupingObjectTypes = "edsvaGFGroupingObjectTypes";
		public const string edsvaGFFilter = "edsvaGFFilter";
		public const string edsvaGFFilterUI = "edsvaGFFilterUI";
		public const string edsvaGFKeyProperties = "edsvaGFKeyProperties";
		/// <summary>
		/// The "edsvaGFCG" subgroup runs from here to the end of this block. Their values add "CG"
		/// after "GF", so edsvaGFCGCreateInFolder holds "edsvaGFCGCreateInFolder".
		/// </summary>
		public const string edsvaGFCGXMLGroupNamingRules = "edsvaGFCGXMLGroupNamingRules";
		public const string edsvaGFCGDefaultGroupType = "edsvaGFCGDefaultGroupType";
		public const string edsvaGFCGCreateInFolder = "edsvaGFCGCreateInFolder";
		public const string edsvaGFCGFolderSelect = "edsvaGFCGFolderSelect";
		public const string edsvaGFValueCombinations = "edsvaGFValueCombinations";
		public const string edsvaGFControlledGroups = "edsvaGFControlledGroups";
		public const string edsvaGFXMLControlledGroupsDetails = "edsvaGFXMLControlledGroupsDetails";
		public const string edsvaGFXMLExecutionReport = "edsvaGFXMLExecutionReport";
		public const string edsvaGFCGEstablishEmailAddress = "edsvaGFCGEstablishEmailAddress";
		public const string edsvaGFCGDefaultAdminGroup = "edsvaGFCGDefaultAdminGroup";
		public const string edsvaGFCGDefaultMsExchHideFromAddressLists = "edsvaGFCGDefaultMsExchHideFromAddressLists";
		/// <summary>
		/// Spelled exactly as the identifier, including the lowercase "o" before "OF". Keep that
		/// casing when matching.
		/// </summary>
		public const string edsvaGFCGDefaultoOFReplyToOriginator = "edsvaGFCGDefaultoOFReplyToOriginator";
		public const string edsvaGFCGDefaultReportToOwner = "edsvaGFCGDefaultReportToOwner";
		public const string edsvaGFCGDefaultReportToOriginator = "edsvaGFCGDefaultReportToOriginator";

		/// <summary>
		/// The "edsvaCG" names have "CG" directly after "edsva" with no "GF". They are distinct
		/// from the "edsvaGFCG" names above even where the wording overlaps.
		/// </summary>
		public const string edsvaCGControlledBy = "edsvaCGControlledBy";
		public const string edsvaCGGUIDControlledBy = "edsvaCGGUIDControlledBy";
		public const string edsvaCGIsCreatedByGroupFamily = "edsvaCGIsCreatedByGroupFamily";
		public const string edsvaCGIsControlledGroup = "edsvaCGIsControlledGroup";
		public const string edsvaCGLastUpdateTime = "edsvaCGLastUpdateTime";
		public const string edsvaCGLastPopulatedMembersCount = "edsvaCGLastPopulatedMembersCount";
		/// <summary>
		/// The GF execution and schedule names continue the "edsvaGF" family after the "edsvaCG"
		/// block. Their values follow the same unhyphenated pattern as the earlier GF entries.
		/// edsvaGFExecuteNow and edsvaGFXMLSchedule are separate from edsvaExecuteNow and
		/// edsaXMLSchedule.
		/// </summary>
		public const string edsvaGFExecuteNow = "edsvaGFExecuteNow";
		public const string edsvaGFXMLSchedule = "edsvaGFXMLSchedule";
		public const string edsvaGFServerNameToExecute = "edsvaGFServerNameToExecute";
		public const string edsvaGFLastRunTime = "edsvaGFLastRunTime";
		public const string edsvaGFLastRunStopTime = "edsvaGFLastRunStopTime";
		public const string edsvaGFNextRunTime = "edsvaGFNextRunTime";
		public const string edsvaGFScheduleEnabled = "edsvaGFScheduleEnabled";
		/// <summary>
		/// Declared among the GF names but without the "GF" segment. Its value is the plain "edsva"
		/// form.
		/// </summary>
		public const string edsvaInvalidateCacheData = "edsvaInvalidateCacheData";

		/// <summary>
		/// This "msExch" name sits alone at the end rather than in the "msExch" run above. Its
		/// value equals the identifier with no hyphens.
		/// </summary>
		public const string msExchCoManagedByLink = "msExchCoManagedByLink";
	}
}
