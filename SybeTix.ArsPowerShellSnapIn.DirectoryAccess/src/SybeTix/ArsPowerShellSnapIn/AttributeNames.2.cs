/*
 * Holds attribute names as string constants: standard LDAP and Active Directory names, names with
 * edsa and edsva prefixes, and a few PascalCase names. Most values equal their identifier, and the
 * comments below mark those that do not. Being const, each value is compiled into every calling
 * assembly, so changing one takes effect only once those callers are rebuilt.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public static class AttributeNames
    {
        public const string AllowLogon = "AllowLogon";
        /// <summary>
        /// In Active Directory anr is a filter term for ambiguous name resolution, not a stored
        /// attribute: (anr=smi) works in a filter, but reading anr from an entry yields nothing.
        /// </summary>
        public const string anr = "anr";
        /// <summary>
        /// FILETIME ticks (100-nanosecond units); 0 and Int64.MaxValue both mean never expires, and
        /// DateTime.FromFileTimeUtc throws on Int64.MaxValue, so both need testing before
        /// conversion.
        /// </summary>
        public const string accountExpires = "accountExpires";
        public const string attributeSecurityGUID = "attributeSecurityGUID";
        public const string authorityRevocationList = "authorityRevocationList";
        /// <summary>
        /// badPwdCount, badPasswordTime, lastLogon and logonCount are kept by each domain
        /// controller and not replicated, so two servers can return different values for the same
        /// user.
        /// </summary>
        public const string badPwdCount = "badPwdCount";
        public const string badPasswordTime = "badPasswordTime";
        public const string BrokenConnectionAction = "BrokenConnectionAction";
        public const string cACertificate = "cACertificate";
        /// <summary>
        /// Constructed on read, so it is returned only when named in the attribute list;
        /// CN=Kiosk01,OU=Sales,DC=corp,DC=local reads as corp.local/Sales/Kiosk01.
        /// </summary>
        public const string canonicalName = "canonicalName";
        public const string certificateRevocationList = "certificateRevocationList";
        public const string cn = "cn";
        public const string company = "company";
        /// <summary>
        /// This and the other rootDSE names here (currentTime, defaultNamingContext, dsServiceName,
        /// namingContexts, rootDomainNamingContext, schemaNamingContext, serverName, the supported*
        /// names and similar) are served by the rootDSE entry, not ordinary objects;
        /// defaultNamingContext gives the domain DN, e.g. DC=corp,DC=local.
        /// </summary>
        public const string configurationNamingContext = "configurationNamingContext";
        public const string ConnectClientDrivesAtLogon = "ConnectClientDrivesAtLogon";
        public const string ConnectClientPrintersAtLogon = "ConnectClientPrintersAtLogon";
        public const string crossCertificatePair = "crossCertificatePair";
        /// <summary>
        /// Returned as generalized-time text, like whenChanged and whenCreated, not as FILETIME
        /// ticks.
        /// </summary>
        public const string currentTime = "currentTime";
        public const string defaultNamingContext = "defaultNamingContext";
        public const string defaultObjectCategory = "defaultObjectCategory";
        public const string defaultSecurityDescriptor = "defaultSecurityDescriptor";
        public const string DefaultToMainPrinter = "DefaultToMainPrinter";
        public const string deltaRevocationList = "deltaRevocationList";
        public const string description = "description";
        public const string department = "department";
        public const string displayName = "displayName";
        public const string distinguishedName = "distinguishedName";
        public const string dNSHostName = "dNSHostName";
        public const string domainControllerFunctionality = "domainControllerFunctionality";
        public const string domainFunctionality = "domainFunctionality";
        public const string dsServiceName = "dsServiceName";
        /// <summary>
        /// edsa and edsva names start here; their values equal the identifiers except where a
        /// comment below says otherwise.
        /// </summary>
        public const string edsaAccessTemplateGUID = "edsaAccessTemplateGUID";
        public const string edsaActiveDirectoryDN = "edsaActiveDirectoryDN";
        public const string edsaAccountIsDisabled = "edsaAccountIsDisabled";
        /// <summary>
        /// The identifier contains Is but the value, edsaAccountLockedOut, does not, so the string
        /// cannot be rebuilt from the identifier.
        /// </summary>
        public const string edsaAccountIsLockedOut = "edsaAccountLockedOut";
        public const string edsaAccountIsTrustedForDelegation = "edsaAccountIsTrustedForDelegation";
        public const string edsaADAMDN = "edsaADAMDN";
        /// <summary>
        /// The identifier reads Secrvices while the value reads edsaAdministrationServicesDN; code
        /// must use this constant as spelt.
        /// </summary>
        public const string edsaAdministrationSecrvicesDN = "edsaAdministrationServicesDN";
        public const string edsaClientSessionDN = "edsaClientSessionDN";
        public const string edsaDNSName = "edsaDNSName";
        public const string edsaDomainNetbiosName = "edsaDomainNetbiosName";
        public const string edsaEDMConfigurationDN = "edsaEDMConfigurationDN";
        public const string edsaIsDynamicGroup = "edsaIsDynamicGroup";
        public const string edsaIsPredefined = "edsaIsPredefined";
        public const string edsaIsSynchronizedWithAD = "edsaIsSynchronizedWithAD";
        /// <summary>
        /// The value has a lower-case p, edsaGrouppolicyNamingContext; LDAP matches attribute names
        /// without regard to case, but a case-sensitive lookup in returned data using the
        /// identifier's spelling would miss it.
        /// </summary>
        public const string edsaGroupPolicyNamingContext = "edsaGrouppolicyNamingContext";
        public const string edsaLicenseInfoDN = "edsaLicenseInfoDN";
        public const string edsaLinkDisabled = "edsaLinkDisabled";
        public const string edsaLinkFlags = "edsaLinkFlags";
        public const string edsaMember = "edsaMember";
        public const string edsaMemberIndirect = "edsaMemberIndirect";
        public const string edsaMemberOf = "edsaMemberOf";
        public const string edsaMemberOfIndirect = "edsaMemberOfIndirect";
        public const string edsaManagerCanUpdateMembershipList = "edsaManagerCanUpdateMembershipList";
        public const string edsaPassword = "edsaPassword";
        public const string edsaPasswordNeverExpires = "edsaPasswordNeverExpires";
        public const string edsaRPODN = "edsaRPODN";
        public const string edsaSecObjectGUID = "edsaSecObjectGUID";
        public const string edsaTrusteeSID = "edsaTrusteeSID";
        /// <summary>
        /// The identifier has a lower-case v; the value is edsaVersionInfoDN.
        /// </summary>
        public const string edsaversionInfoDN = "edsaVersionInfoDN";
        public const string edsaWTSUserConfigDisallowLogonTerminalServer = "edsaWTSUserConfigDisallowLogonTerminalServer";
        public const string edsaWTSUserConfigTerminalServerHomeDir = "edsaWTSUserConfigTerminalServerHomeDir";
        public const string edsaWTSUserConfigTerminalServerHomeDirDrive = "edsaWTSUserConfigTerminalServerHomeDirDrive";
        public const string edsaWTSUserConfigTerminalServerProfilePath = "edsaWTSUserConfigTerminalServerProfilePath";
        public const string edsaWTSUserConfigTimeoutSettingsDisconnections = "edsaWTSUserConfigTimeoutSettingsDisconnections";
        public const string edsaWTSUserConfigTimeoutSettingsConnections = "edsaWTSUserConfigTimeoutSettingsConnections";
        public const string edsaWTSUserConfigTimeoutSettingsIdle = "edsaWTSUserConfigTimeoutSettingsIdle";
        public const string edsaWTSUserConfigBrokenTimeoutSettings = "edsaWTSUserConfigBrokenTimeoutSettings";
        public const string edsaWTSUserConfigReconnectSettings = "edsaWTSUserConfigReconnectSettings";
        public const string edsaWTSUserConfigInitialProgram = "edsaWTSUserConfigInitialProgram";
        public const string edsaWTSUserConfigWorkingDirectory = "edsaWTSUserConfigWorkingDirectory";
        public const string edsaWTSUserConfigDeviceClientDrives = "edsaWTSUserConfigDeviceClientDrives";
        public const string edsaWTSUserConfigDeviceClientPrinters = "edsaWTSUserConfigDeviceClientPrinters";
        public const string edsaWTSUserConfigDeviceDefaultPrinter = "edsaWTSUserConfigDeviceDefaultPrinter";
        public const string edsaWTSUserConfigShadowingSettings = "edsaWTSUserConfigShadowingSettings";
        public const string edsvaAccessTemplateDN = "edsvaAccessTemplateDN";
        public const string edsvaAdministrationServicesDN = "edsvaAdministrationServicesDN";
        public const string edsvaApplicationsDN = "edsvaApplicationsDN";
        public const string edsvaApprovalByPrimaryOwnerRequired = "edsvaApprovalByPrimaryOwnerRequired";
        /// <summary>
        /// The identifier lacks the d of Secondary; the value is
        /// edsvaApprovalBySecondaryOwnerRequired.
        /// </summary>
        public const string edsvaApprovalBySeconaryOwnerRequired = "edsvaApprovalBySecondaryOwnerRequired";
        public const string edsvaApprovalRulesDN = "edsvaApprovalRulesDN";
        public const string edsvaArsLanguage = "edsvaArsLanguage";
        public const string edsvaArsLanguageEnglishName = "edsvaArsLanguageEnglishName";
        public const string edsvaBuildNumber = "edsvaBuildNumber";
        public const string edsvaClientContextGUID = "edsvaClientContextGUID";
        public const string edsvaClientSid = "edsvaClientSid";
        public const string edsvaConfigurationDatabasesDN = "edsvaConfigurationDatabasesDN";
        public const string edsvaCurrentServiceObjectDN = "edsvaCurrentServiceObjectDN";
        public const string edsvaDefaultMailConfigurationDN = "edsvaDefaultMailConfigurationDN";
        public const string edsvaDeletedObjectsContainerDN = "edsvaDeletedObjectsContainerDN";
        public const string edsvaDeprovisioningReportXsltStylesheet = "edsvaDeprovisioningReportXsltStylesheet";
        public const string edsvaDeprovisionReportXML = "edsvaDeprovisionReportXML";
        public const string edsvaDeprovisionStatus = "edsvaDeprovisionStatus";
        public const string edsvaDeprovisionType = "edsvaDeprovisionType";
        public const string edsvaDisplaySpecifiersDN = "edsvaDisplaySpecifiersDN";
        public const string edsvaDSMLProviderConfigurationDN = "edsvaDSMLProviderConfigurationDN";
        public const string edsvaDomainDN = "edsvaDomainDN";
        public const string edsvaEDMDisplaySpecifiersDN = "edsvaEDMDisplaySpecifiersDN";
        public const string edsvaExtendedRightsDN = "edsvaExtendedRightsDN";
        public const string edsvaHighestCommittedUsn = "edsvaHighestCommittedUsn";
        public const string edsvaIsADLDSFunctionalityEnabled = "edsvaIsADLDSFunctionalityEnabled";
        public const string edsvaIsGPFunctionalityEnabled = "edsvaIsGPFunctionalityEnabled";
        public const string edsvaIsObjectHistoryEnabled = "edsvaIsObjectHistoryEnabled";
        public const string edsvaIsRestoreEnabled = "edsvaIsRestoreEnabled";
        public const string edsvaIsSSFunctionalityEnabled = "edsvaIsSSFunctionalityEnabled";
        public const string edsvaKeywords = "edsvaKeywords";
        public const string edsvaMailConfigurationDN = "edsvaMailConfigurationDN";
        public const string edsvaMaintenanceRelease = "edsvaMaintenanceRelease";
        public const string edsvaMajorVersion = "edsvaMajorVersion";
        public const string edsvaManagedUnitsDN = "edsvaManagedUnitsDN";
        public const string edsvaMHRPODN = "edsvaMHRPODN";
        public const string edsvaMinorVersion = "edsvaMinorVersion";
        /// <summary>
        /// C# identifiers cannot hold hyphens, so the identifier drops them while the value keeps
        /// them; the msDS and mS-DS names further down differ the same way.
        /// </summary>
        public const string edsvaMsExchApplyEmailAddressPolicy = "edsva-MsExch-ApplyEmailAddressPolicy";
        public const string edsvaNamingContextDN = "edsvaNamingContextDN";
        public const string edsvaNamingContextType = "edsvaNamingContextType";
        public const string edsvaHistoryReportXsltStylesheet = "edsvaHistoryReportXsltStylesheet";
        public const string edsvaPolicyCheckConfigurationDN = "edsvaPolicyCheckConfigurationDN";
        public const string edsvaPublished = "edsvaPublished";
        public const string edsvaRequestStorageConfigurationDN = "edsvaRequestStorageConfigurationDN";
        public const string edsvaRestoreObject = "edsvaRestoreObject";
        public const string edsvaScheduledTasksDN = "edsvaScheduledTasksDN";
        public const string edsvaSecondaryOwners = "edsvaSecondaryOwners";
        public const string edsvaSecondaryOwnersCanUpdateMembershipList = "edsvaSecondaryOwnersCanUpdateMembershipList";
        public const string edsvaSecuritySyncJobsDN = "edsvaSecuritySyncJobsDN";
        public const string edsvaSecObjectDN = "edsvaSecObjectDN";
        public const string edsvaServiceFullDns = "edsvaServiceFullDns";
        public const string edsvaWellKnownSecurityPrincipalsContainerDN = "edsvaWellKnownSecurityPrincipalsContainerDN";
        public const string edsvaWorkflowDefinitionsDN = "edsvaWorkflowDefinitionsDN";
        public const string EnableRemoteControl = "EnableRemoteControl";
        public const string facsimileTelephoneNumber = "facsimileTelephoneNumber";
        public const string flatName = "flatName";
        public const string forestFunctionality = "forestFunctionality";
        public const string givenName = "givenName";
        /// <summary>
        /// A signed 32-bit flag set: the top bit 0x80000000 marks a security group and low bits
        /// give the scope (2 global, 4 domain local, 8 universal), so a global security group reads
        /// as -2147483646.
        /// </summary>
        public const string groupType = "groupType";
        /// <summary>
        /// highestCommittedUsn, uSNChanged and uSNCreated are per-server update sequence numbers,
        /// comparable only with values from the same domain controller.
        /// </summary>
        public const string highestCommittedUsn = "highestCommittedUsn";
        public const string homeDirectory = "homeDirectory";
        public const string homeDrive = "homeDrive";
        public const string homePhone = "homePhone";
        /// <summary>
        /// isDeleted, isRecycled and lastKnownParent describe deleted objects, which a search
        /// returns only when it asks for them, as IDirectorySearcher.Tombstone or the
        /// ReturnRecycledObjects control do.
        /// </summary>
        public const string isDeleted = "isDeleted";
        public const string isRecycled = "isRecycled";
        public const string info = "info";
        public const string initials = "initials";
        public const string instanceType = "instanceType";
        public const string isGlobalCatalogReady = "isGlobalCatalogReady";
        public const string isSynchronized = "isSynchronized";
        public const string l = "l";
        public const string lastKnownParent = "lastKnownParent";
        /// <summary>
        /// Unlike lastLogon it is replicated, but it is rewritten only when the stored value is
        /// older than a set interval, so it can lag the real last logon by days.
        /// </summary>
        public const string lastLogonTimestamp = "lastLogonTimestamp";
        public const string lastLogon = "lastLogon";
        public const string lastLogoff = "lastLogoff";
        public const string ldapDisplayName = "lDAPDisplayName";
        public const string ldapServiceName = "ldapServiceName";
        /// <summary>
        /// FILETIME ticks of the lockout; writing 0 clears it, and a nonzero value older than
        /// lockoutDuration no longer locks, so nonzero alone does not prove a lockout.
        /// </summary>
        public const string lockoutTime = "lockoutTime";
        public const string location = "location";
        /// <summary>
        /// lockoutDuration, lockOutObservationWindow, maxPwdAge and minPwdAge on the domain object
        /// are negative 100-nanosecond intervals; a maxPwdAge of 42 days is -36288000000000, that
        /// is 42 × -864000000000.
        /// </summary>
        public const string lockoutDuration = "lockoutDuration";
        public const string lockOutObservationWindow = "lockOutObservationWindow";
        /// <summary>
        /// 0 turns lockout off; otherwise badPwdCount reaching this count locks the account.
        /// </summary>
        public const string lockoutThreshold = "lockoutThreshold";
        public const string logonCount = "logonCount";
        public const string mail = "mail";
        public const string mailNickname = "mailNickname";
        /// <summary>
        /// managedBy is a forward link holding one DN; managedObjects is its back link, kept by the
        /// server and listing each object whose managedBy points here, so it is not written
        /// directly.
        /// </summary>
        public const string managedBy = "managedBy";
        public const string managedObjects = "managedObjects";
        public const string manager = "manager";
        public const string MaxConnectionTime = "MaxConnectionTime";
        public const string MaxDisconnectionTime = "MaxDisconnectionTime";
        public const string MaxIdleTime = "MaxIdleTime";
        public const string maxPwdAge = "maxPwdAge";
        public const string minPwdAge = "minPwdAge";
        public const string minPwdLength = "minPwdLength";
        /// <summary>
        /// member is the forward link on a group and memberOf the server-kept back link on members;
        /// neither lists primary-group membership, which lives in primaryGroupId instead.
        /// </summary>
        public const string member = "member";
        public const string memberOf = "memberOf";
        public const string mobile = "mobile";
        public const string msExchMailboxGuid = "msExchMailboxGuid";
        public const string msExchMailboxSecurityDescriptor = "msExchMailboxSecurityDescriptor";
        public const string msExchPoliciesExcluded = "msExchPoliciesExcluded";
        public const string msExchPoliciesIncluded = "msExchPoliciesIncluded";
        public const string mSDSCreatorSID = "mS-DS-CreatorSID";
        /// <summary>
        /// On password settings objects; when several apply to one user, the lowest number wins, so
        /// precedence 10 beats 20.
        /// </summary>
        public const string msDSPasswordSettingsPrecedence = "msDS-PasswordSettingsPrecedence";
        public const string msDSPasswordReversibleEncryptionEnabled = "msDS-PasswordReversibleEncryptionEnabled";
        public const string msDSPasswordHistoryLength = "msDS-PasswordHistoryLength";
        public const string msDSPasswordComplexityEnabled = "msDS-PasswordComplexityEnabled";
        public const string msDSMinimumPasswordLength = "msDS-MinimumPasswordLength";
        public const string msDSMinimumPasswordAge = "msDS-MinimumPasswordAge";
        public const string msDSMaximumPasswordAge = "msDS-MaximumPasswordAge";
        public const string msDSLockoutThreshold = "msDS-LockoutThreshold";
        public const string msDSLockoutObservationWindow = "msDS-LockoutObservationWindow";
        public const string msDSLockoutDuration = "msDS-LockoutDuration";
        public const string msDSPSOApplied = "msDS-PSOApplied";
        public const string msDSPSOAppliesTo = "msDS-PSOAppliesTo";
        /// <summary>
        /// ms-DS-UserAccountAutoLocked, msDS-UserAccountDisabled and msDS-UserDontExpirePassword
        /// are the AD LDS forms of states that Active Directory holds in userAccountControl bits;
        /// this value begins ms-DS, not msDS.
        /// </summary>
        public const string msDSUserAccountAutoLocked = "ms-DS-UserAccountAutoLocked";
        public const string msDSUserDontExpirePassword = "msDS-UserDontExpirePassword";
        public const string msDSUserAccountControlComputed = "msDS-User-Account-Control-Computed";
        public const string msDSUserAccountDisabled = "msDS-UserAccountDisabled";
        /// <summary>
        /// Constructed FILETIME ticks of when the password expires, counting any applied password
        /// settings object; Int64.MaxValue means it never expires.
        /// </summary>
        public const string msDSUserPasswordExpiryTimeComputed = "msDS-UserPasswordExpiryTimeComputed";
        public const string name = "name";
        public const string namingContexts = "namingContexts";
        public const string nCName = "nCName";
        public const string nETBIOSName = "nETBIOSName";
        /// <summary>
        /// A binary security descriptor; IDirectorySearcher.SecurityMasks picks which parts a
        /// search returns, and reading the system ACL needs extra privilege.
        /// </summary>
        public const string nTSecurityDescriptor = "nTSecurityDescriptor";
        public const string objectCategory = "objectCategory";
        /// <summary>
        /// Multi-valued and lists the whole class chain, e.g. top, person, organizationalPerson,
        /// user for a user, while objectCategory holds a single DN.
        /// </summary>
        public const string objectClass = "objectClass";
        /// <summary>
        /// The value is objectGUID. It and objectSid are binary; objectGUID stays the same for the
        /// object's whole life, while its DN changes on move or rename.
        /// </summary>
        public const string objectGuid = "objectGUID";
        public const string objectSid = "objectSid";
        public const string operatingSystem = "operatingSystem";
        public const string operatingSystemHotfix = "operatingSystemHotfix";
        public const string operatingSystemServicePack = "operatingSystemServicePack";
        public const string operatingSystemVersion = "operatingSystemVersion";
        public const string otherMailbox = "otherMailbox";
        public const string pager = "pager";
        public const string physicalDeliveryOfficeName = "physicalDeliveryOfficeName";
        public const string postalCode = "postalCode";
        public const string postOfficeBox = "postOfficeBox";
        public const string profilePath = "profilePath";
        public const string proxyAddresses = "proxyAddresses";
        /// <summary>
        /// On a user this is a group's relative ID, which the group shows as the constructed
        /// primaryGroupToken: a user with 513 belongs to the group whose primaryGroupToken is 513.
        /// </summary>
        public const string primaryGroupId = "primaryGroupId";
        public const string primaryGroupToken = "primaryGroupToken";
        public const string pwdHistoryLength = "pwdHistoryLength";
        /// <summary>
        /// FILETIME ticks of the last password change; writing 0 forces a change at next logon and
        /// writing -1 sets it to the current time.
        /// </summary>
        public const string pwdLastSet = "pwdLastSet";
        public const string ReconnectionAction = "ReconnectionAction";
        public const string rightsGuid = "rightsGuid";
        public const string rootDomainNamingContext = "rootDomainNamingContext";
        public const string sAMAccountName = "sAMAccountName";
        public const string sAMAccountType = "sAMAccountType";
        public const string schemaIDGUID = "schemaIDGUID";
        public const string schemaNamingContext = "schemaNamingContext";
        public const string scriptPath = "scriptPath";
        public const string securityIdentifier = "securityIdentifier";
        public const string serverName = "serverName";
        public const string showInAddressBook = "showInAddressBook";
        public const string sn = "sn";
        public const string st = "st";
        public const string streetAddress = "streetAddress";
        public const string subschemaSubentry = "subschemaSubentry";
        public const string supportedCapabilities = "supportedCapabilities";
        /// <summary>
        /// Lists the control OIDs the server accepts, so finding LdapControls.ReturnRecycledObjects
        /// here shows whether that control can be sent.
        /// </summary>
        public const string supportedControl = "supportedControl";
        public const string supportedLDAPPolicies = "supportedLDAPPolicies";
        public const string supportedLDAPVersion = "supportedLDAPVersion";
        public const string supportedSASLMechanisms = "supportedSASLMechanisms";
        public const string telephoneNumber = "telephoneNumber";
        public const string TerminalServicesInitialProgram = "TerminalServicesInitialProgram";
        public const string TerminalServicesProfilePath = "TerminalServicesProfilePath";
        public const string TerminalServicesHomeDirectory = "TerminalServicesHomeDirectory";
        public const string TerminalServicesHomeDrive = "TerminalServicesHomeDrive";
        public const string TerminalServicesWorkDirectory = "TerminalServicesWorkDirectory";
        public const string textEncodedOrAddress = "textEncodedOrAddress";
        /// <summary>
        /// tokenGroups and its two variants are constructed and returned only by a base-scope read
        /// of one object; they hold binary SIDs of every group the object belongs to, transitively,
        /// primary group included.
        /// </summary>
        public const string tokenGroups = "tokenGroups";
        public const string tokenGroupsGlobalAndUniversal = "tokenGroupsGlobalAndUniversal";
        public const string tokenGroupsNoGCAcceptable = "tokenGroupsNoGCAcceptable";
        public const string title = "title";
        /// <summary>
        /// With flatName and securityIdentifier these sit on trusted domain entries; trustDirection
        /// 1 is inbound, 2 outbound and 3 both ways.
        /// </summary>
        public const string trustAttributes = "trustAttributes";
        public const string trustType = "trustType";
        public const string trustDirection = "trustDirection";
        public const string userPrincipalName = "userPrincipalName";
        /// <summary>
        /// Stored flag set: 512 marks a normal account, 2 disables it and 65536 stops password
        /// expiry, so 514 is a disabled normal account and 66048 a normal one whose password never
        /// expires.
        /// </summary>
        public const string userAccountControl = "userAccountControl";
        public const string userCertificate = "userCertificate";
        public const string uSNChanged = "uSNChanged";
        public const string uSNCreated = "uSNCreated";
        public const string validAccesses = "validAccesses";
        public const string wWWHomePage = "wWWHomePage";
        /// <summary>
        /// Generalized-time text like currentTime; whenCreated is set once at creation, whenChanged
        /// on each change.
        /// </summary>
        public const string whenChanged = "whenChanged";
        public const string whenCreated = "whenCreated";
    }
}
