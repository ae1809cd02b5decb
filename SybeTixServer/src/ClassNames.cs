namespace SybeTixServer
{
	#region Class ClassNames

	/// <summary>
	/// Defines class names used by ADSI providers.
	/// </summary>
	public static class ClassNames
	{
		#region Constants

		/// <summary>
		/// addressBookContainer class of directory objects.
		/// </summary>
		public const string addressBookContainer = "addressBookContainer";

		/// <summary>
		/// computer class of directory objects.
		/// </summary>
		public const string computer = "computer";

		/// <summary>
		/// configuration class of directory objects.
		/// </summary>
		public const string configuration = "configuration";

		/// <summary>
		/// contact class of directory objects.
		/// </summary>
		public const string contact = "contact";

		/// <summary>
		/// container class of directory objects.
		/// </summary>
		public const string container = "container";

		/// <summary>
		/// displaySpecifier class of directory objects.
		/// </summary>
		public const string displaySpecifier = "displaySpecifier";

		/// <summary>
		/// domainDNS class of directory objects.
		/// </summary>
		public const string domainDNS = "domainDNS";

		/// <summary>
		/// edsAccessTemplate class of directory objects.
		/// </summary>
		public const string edsAccessTemplate = "edsAccessTemplate";

		/// <summary>
		/// edsAccessTemplatesContainer class of directory objects.
		/// </summary>
		public const string edsAccessTemplatesContainer = "edsAccessTemplatesContainer";

		/// <summary>
		/// edsACE class of directory objects.
		/// </summary>
		public const string edsACE = "edsACE";

		/// <summary>
		/// edsADAMInstanceCacheConfig class of directory objects.
		/// </summary>
		public const string edsADAMInstanceCacheConfig = "edsADAMInstanceCacheConfig";

		/// <summary>
		/// edsApplication class of directory objects.
		/// </summary>
		public const string edsApplication = "edsApplication";

		/// <summary>
		/// edsApprovalRule class of directory objects.
		/// </summary>
		public const string edsApprovalRule = "edsApprovalRule";

		/// <summary>
		/// edsApprovalRuleContainer class of directory objects.
		/// </summary>
		public const string edsApprovalRuleContainer = "edsApprovalRuleContainer";

		/// <summary>
		/// edsARService class of directory objects.
		/// </summary>
		public const string edsARService = "edsARService";

		/// <summary>
		/// edsARServicesContainer class of directory objects.
		/// </summary>
		public const string edsARServicesContainer = "edsARServicesContainer";

		/// <summary>
		/// edsAttestationReview class of directory objects.
		/// </summary>
		public const string edsAttestationReview = "edsAttestationReview";

		/// <summary>
		/// edsAttestationReviewContainer class of directory objects.
		/// </summary>
		public const string edsAttestationReviewContainer = "edsAttestationReviewContainer";

		/// <summary>
		/// edsAttestationReviewControlAction class of directory objects.
		/// </summary>
		public const string edsAttestationReviewControlAction = "edsAttestationReviewControlAction";

		/// <summary>
		/// edsAttestationReviewInstance class of directory objects.
		/// </summary>
		public const string edsAttestationReviewInstance = "edsAttestationReviewInstance";

		/// <summary>
		/// edsClientSession class of directory objects.
		/// </summary>
		public const string edsClientSession = "edsClientSession";

		/// <summary>
		/// edsClientSessionContainer class of directory objects.
		/// </summary>
		public const string edsClientSessionContainer = "edsClientSessionContainer";

		/// <summary>
		/// edsComputerResourcesContainer class of directory objects.
		/// </summary>
		public const string edsComputerResourcesContainer = "edsComputerResourcesContainer";

		/// <summary>
		/// edsDevice class of directory objects.
		/// </summary>
		public const string edsDevice = "edsDevice";

		/// <summary>
		/// edsDevicesContainer class of directory objects.
		/// </summary>
		public const string edsDevicesContainer = "edsDevicesContainer";

		/// <summary>
		/// edsDisplaySpecifierContainer class of directory objects.
		/// </summary>
		public const string edsDisplaySpecifierContainer = "edsDisplaySpecifierContainer";

		/// <summary>
		/// edsDomainCacheConfig class of directory objects.
		/// </summary>
		public const string edsDomainCacheConfig = "edsDomainCacheConfig";

		/// <summary>
		/// edsDomainOptions class of directory objects.
		/// </summary>
		public const string edsDomainOptions = "edsDomainOptions";

		/// <summary>
		/// edsLicenseInfo class of directory objects.
		/// </summary>
		public const string edsLicenseInfo = "edsLicenseInfo";

		/// <summary>
		/// edsLocalGroup class of directory objects.
		/// </summary>
		public const string edsLocalGroup = "edsLocalGroup";

		/// <summary>
		/// edsLocalGroupsContainer class of directory objects.
		/// </summary>
		public const string edsLocalGroupsContainer = "edsLocalGroupsContainer";

		/// <summary>
		/// edsLocalUser class of directory objects.
		/// </summary>
		public const string edsLocalUser = "edsLocalUser";

		/// <summary>
		/// edsLocalUsersContainer class of directory objects.
		/// </summary>
		public const string edsLocalUsersContainer = "edsLocalUsersContainer";

		/// <summary>
		/// edsMailConfiguration class of directory objects.
		/// </summary>
		public const string edsMailConfiguration = "edsMailConfiguration";

		/// <summary>
		/// edsManagedUnit class of directory objects.
		/// </summary>
		public const string edsManagedUnit = "edsManagedUnit";

		/// <summary>
		/// edsMHReplicationPartner class of directory objects.
		/// </summary>
		public const string edsMHReplicationPartner = "edsMHReplicationPartner";

		/// <summary>
		/// edsOpenFile class of directory objects.
		/// </summary>
		public const string edsOpenFile = "edsOpenFile";

		/// <summary>
		/// edsOpenFilesContainer class of directory objects.
		/// </summary>
		public const string edsOpenFilesContainer = "edsOpenFilesContainer";

		/// <summary>
		/// edsPrintDataType class of directory objects.
		/// </summary>
		public const string edsPrintDataType = "edsPrintDataType";

		/// <summary>
		/// edsPrintDataTypes class of directory objects.
		/// </summary>
		public const string edsPrintDataTypes = "edsPrintDataTypes";

		/// <summary>
		/// edsPrinter class of directory objects.
		/// </summary>
		public const string edsPrinter = "edsPrinter";

		/// <summary>
		/// edsPrinterDriver class of directory objects.
		/// </summary>
		public const string edsPrinterDriver = "edsPrinterDriver";

		/// <summary>
		/// edsPrinterDrivers class of directory objects.
		/// </summary>
		public const string edsPrinterDrivers = "edsPrinterDrivers";

		/// <summary>
		/// edsPrintersContainer class of directory objects.
		/// </summary>
		public const string edsPrintersContainer = "edsPrintersContainer";

		/// <summary>
		/// edsPrinterPort class of directory objects.
		/// </summary>
		public const string edsPrinterPort = "edsPrinterPort";

		/// <summary>
		/// edsPrinterPorts class of directory objects.
		/// </summary>
		public const string edsPrinterPorts = "edsPrinterPorts";

		/// <summary>
		/// edsPrintProcessor class of directory objects.
		/// </summary>
		public const string edsPrintProcessor = "edsPrintProcessor";

		/// <summary>
		/// edsPrintProcessors class of directory objects.
		/// </summary>
		public const string edsPrintProcessors = "edsPrintProcessors";

		/// <summary>
		/// edsPrintJob class of directory objects.
		/// </summary>
		public const string edsPrintJob = "edsPrintJob";

		/// <summary>
		/// edsPrintJobsContainer class of directory objects.
		/// </summary>
		public const string edsPrintJobsContainer = "edsPrintJobsContainer";

		/// <summary>
		/// edsPolicyObject class of directory objects.
		/// </summary>
		public const string edsPolicyObject = "edsPolicyObject";

		/// <summary>
		/// edsPolicyObjectLink class of directory objects.
		/// </summary>
		public const string edsPolicyObjectLink = "edsPolicyObjectLink";

		/// <summary>
		/// edsRegistryContainer class of directory objects.
		/// </summary>
		public const string edsRegistryContainer = "edsRegistryContainer";

		/// <summary>
		/// edsRegistryKey class of directory objects.
		/// </summary>
		public const string edsRegistryKey = "edsRegistryKey";

		/// <summary>
		/// edsRegistryKeyValue class of directory objects.
		/// </summary>
		public const string edsRegistryKeyValue = "edsRegistryKeyValue";

		/// <summary>
		/// edsRegistryKeyValuesContainer class of directory objects.
		/// </summary>
		public const string edsRegistryKeyValuesContainer = "edsRegistryKeyValuesContainer";

		/// <summary>
		/// edsReplicationPartner class of directory objects.
		/// </summary>
		public const string edsReplicationPartner = "edsReplicationPartner";

		/// <summary>
		/// edsRootDSE class of directory objects.
		/// </summary>
		public const string edsRootDSE = "edsRootDSE";

		/// <summary>
		/// edsScheduledTask class of directory objects.
		/// </summary>
		public const string edsScheduledTask = "edsScheduledTask";

		/// <summary>
		/// edsScriptModule class of directory objects.
		/// </summary>
		public const string edsScriptModule = "edsScriptModule";

		/// <summary>
		/// edsService class of directory objects.
		/// </summary>
		public const string edsService = "edsService";

		/// <summary>
		/// edsServicePublicationConfig class of directory objects.
		/// </summary>
		public const string edsServicePublicationConfig = "edsServicePublicationConfig";

		/// <summary>
		/// edsServicesContainer class of directory objects.
		/// </summary>
		public const string edsServicesContainer = "edsServicesContainer";

		/// <summary>
		/// edsSession class of directory objects.
		/// </summary>
		public const string edsSession = "edsSession";

		/// <summary>
		/// edsSessionsContainer class of directory objects.
		/// </summary>
		public const string edsSessionsContainer = "edsSessionsContainer";

		/// <summary>
		/// edsShare class of directory objects.
		/// </summary>
		public const string edsShare = "edsShare";

		/// <summary>
		/// edsSharesContainer class of directory objects.
		/// </summary>
		public const string edsSharesContainer = "edsSharesContainer";

		/// <summary>
		/// edsVersionInfo class of directory objects.
		/// </summary>
		public const string edsVersionInfo = "edsVersionInfo";

		/// <summary>
		/// foreignSecurityPrincipal class of directory objects.
		/// </summary>
		public const string foreignSecurityPrincipal = "foreignSecurityPrincipal";

		/// <summary>
		/// group class of directory objects.
		/// </summary>
		public const string group = "group";

		/// <summary>
		/// inetOrgPerson class of directory objects.
		/// </summary>
		public const string inetOrgPerson = "inetOrgPerson";

		/// <summary>
		/// msExchExchangeServer class of directory objects.
		/// </summary>
		public const string msExchExchangeServer = "msExchExchangeServer";

		/// <summary>
		/// organizationalUnit class of directory objects.
		/// </summary>
		public const string organizationalUnit = "organizationalUnit";

		/// <summary>
		/// person class of directory objects.
		/// </summary>
		public const string person = "person";

		/// <summary>
		/// printQueue class of directory objects.
		/// </summary>
		public const string printQueue = "printQueue";

		/// <summary>
		/// top class of directory objects.
		/// </summary>
		public const string top = "top";

		/// <summary>
		/// user class of directory objects.
		/// </summary>
		public const string user = "user";

		/// <summary>
		/// userProxy class of directory objects.
		/// </summary>
		public const string userProxy = "userProxy";

		/// <summary>
		/// volume class of directory objects.
		/// </summary>
		public const string volume = "volume";

		#endregion
	}

#endregion
}
