/*
 * Collects directory attribute names as string constants so that each is spelled in one place. The
 * value is what reaches the directory, and in several constants the identifier's spelling or case
 * differs from it. LDAP compares attribute names without regard to case, so a difference in case
 * alone changes nothing.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public static class AttributeNames
    {
        /// <summary>
        /// AllowLogon and the other capitalized names here, such as MaxIdleTime and
        /// TerminalServicesProfilePath, match property names of the ADSI IADsTSUserEx interface
        /// rather than LDAP schema attributes.
        /// </summary>
        public const string AllowLogon = "AllowLogon";
        public const string anr = "anr";
        /// <summary>
        /// This is a Windows file time, a 64-bit count of 100-nanosecond ticks that
        /// DateTime.FromFileTimeUtc converts. Both 0 and 0x7FFFFFFFFFFFFFFF mean the account never
        /// expires.
        /// </summary>
        public const string accountExpires = "accountExpires";
        /// <summary>
        /// On attribute schema entries, this is the 16-byte GUID of the property set the attribute
        /// belongs to.
        /// </summary>
        public const string attributeSecurityGUID = "attributeSecurityGUID";
        /// <summary>
        /// Each domain controller keeps its own copy and it is not replicated, so the value depends
        /// on which server answers.
        /// </summary>
        public const string badPwdCount = "badPwdCount";
        public const string badPasswordTime = "badPasswordTime";
        public const string BrokenConnectionAction = "BrokenConnectionAction";
        /// <summary>
        /// The server constructs this rather than storing it. AD returns constructed attributes
        /// only when a request names them, not when it asks for all attributes.
        /// </summary>
        public const string canonicalName = "canonicalName";
        public const string cn = "cn";
        public const string company = "company";
        /// <summary>
        /// Read from the rootDSE entry (WellKnown.rootDSE), as are the other naming-context,
        /// functionality, supported* and server-identity names in this class.
        /// </summary>
        public const string configurationNamingContext = "configurationNamingContext";
        public const string ConnectClientDrivesAtLogon = "ConnectClientDrivesAtLogon";
        public const string ConnectClientPrintersAtLogon = "ConnectClientPrintersAtLogon";
        public const string currentTime = "currentTime";
        /// <summary>
        /// The DN of the domain partition the server holds, which is the usual base for domain-wide
        /// searches.
        /// </summary>
        public const string defaultNamingContext = "defaultNamingContext";
        public const string defaultObjectCategory = "defaultObjectCategory";
        public const string defaultSecurityDescriptor = "defaultSecurityDescriptor";
        public const string DefaultToMainPrinter = "DefaultToMainPrinter";
        public const string description = "description";
        public const string department = "department";
        public const string displayName = "displayName";
        public const string distinguishedName = "distinguishedName";
        public const string dNSHostName = "dNSHostName";
        /// <summary>
        /// The domain and forest functionality names are rootDSE integers where a higher number
        /// means a newer functional level, so a minimum-level check compares with &gt;= rather than
        /// equality.
        /// </summary>
        public const string domainControllerFunctionality = "domainControllerFunctionality";
        public const string domainFunctionality = "domainFunctionality";
        public const string dsServiceName = "dsServiceName";
        public const string edsaAccessTemplateGUID = "edsaAccessTemplateGUID";
        public const string edsaActiveDirectoryDN = "edsaActiveDirectoryDN";
        public const string edsaAccountIsDisabled = "edsaAccountIsDisabled";
        /// <summary>
        /// The value, edsaAccountLockedOut, is the name used on the wire, not the identifier's
        /// text.
        /// </summary>
        public const string edsaAccountIsLockedOut = "edsaAccountLockedOut";
        public const string edsaADAMDN = "edsaADAMDN";
        /// <summary>
        /// Usages are found by this identifier; the attribute name it sends is
        /// edsaAdministrationServicesDN.
        /// </summary>
        public const string edsaAdministrationSecrvicesDN = "edsaAdministrationServicesDN";
        public const string edsaClientSessionDN = "edsaClientSessionDN";
        public const string edsaDNSName = "edsaDNSName";
        public const string edsaDomainNetbiosName = "edsaDomainNetbiosName";
        public const string edsaEDMConfigurationDN = "edsaEDMConfigurationDN";
        public const string edsaIsDynamicGroup = "edsaIsDynamicGroup";
        public const string edsaIsPredefined = "edsaIsPredefined";
        public const string edsaIsSynchronizedWithAD = "edsaIsSynchronizedWithAD";
        public const string edsaGroupPolicyNamingContext = "edsaGrouppolicyNamingContext";
        public const string edsaLicenseInfoDN = "edsaLicenseInfoDN";
        public const string edsaLinkDisabled = "edsaLinkDisabled";
        public const string edsaLinkFlags = "edsaLinkFlags";
        public const string edsaMember = "edsaMember";
        public const string edsaMemberIndirect = "edsaMemberIndirect";
        public const string edsaMemberOf = "edsaMemberOf";
        public const string edsaMemberOfIndirect = "edsaMemberOfIndirect";
        public const string edsaPassword = "edsaPassword";
        public const string edsaPasswordNeverExpires = "edsaPasswordNeverExpires";
        public const string edsaRPODN = "edsaRPODN";
        public const string edsaSecObjectGUID = "edsaSecObjectGUID";
        public const string edsaTrusteeSID = "edsaTrusteeSID";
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
        public const string edsvaApprovalRulesDN = "edsvaApprovalRulesDN";
        public const string edsvaArsLanguage = "edsvaArsLanguage";
        public const string edsvaArsLanguageEnglishName = "edsvaArsLanguageEnglishName";
        public const string edsvaAttestationReviewsDN = "edsvaAttestationReviewsDN";
        public const string edsvaBuildNumber = "edsvaBuildNumber";
        public const string edsvaClientContextGUID = "edsvaClientContextGUID";
        public const string edsvaClientSid = "edsvaClientSid";
        public const string edsvaConfigurationDatabasesDN = "edsvaConfigurationDatabasesDN";
        public const string edsvaCurrentServiceObjectDN = "edsvaCurrentServiceObjectDN";
        public const string edsvaDefaultMailConfigurationDN = "edsvaDefaultMailConfigurationDN";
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
        public const string edsvaIsSSFunctionalityEnabled = "edsvaIsSSFunctionalityEnabled";
        public const string edsvaMailConfigurationDN = "edsvaMailConfigurationDN";
        public const string edsvaMaintenanceRelease = "edsvaMaintenanceRelease";
        public const string edsvaMajorVersion = "edsvaMajorVersion";
        public const string edsvaManagedUnitsDN = "edsvaManagedUnitsDN";
        public const string edsvaMHRPODN = "edsvaMHRPODN";
        public const string edsvaMinorVersion = "edsvaMinorVersion";
        public const string edsvaNamingContextDN = "edsvaNamingContextDN";
        public const string edsvaNamingContextType = "edsvaNamingContextType";
        public const string edsvaPolicyCheckConfigurationDN = "edsvaPolicyCheckConfigurationDN";
        public const string edsvaRequestStorageConfigurationDN = "edsvaRequestStorageConfigurationDN";
        public const string edsvaScheduledTasksDN = "edsvaScheduledTasksDN";
        public const string edsvaSecuritySyncJobsDN = "edsvaSecuritySyncJobsDN";
        public const string edsvaSecObjectDN = "edsvaSecObjectDN";
        public const string edsvaServiceFullDns = "edsvaServiceFullDns";
        public const string edsvaWellKnownSecurityPrincipalsContainerDN = "edsvaWellKnownSecurityPrincipalsContainerDN";
        public const string EnableRemoteControl = "EnableRemoteControl";
        public const string facsimileTelephoneNumber = "facsimileTelephoneNumber";
        public const string forestFunctionality = "forestFunctionality";
        public const string givenName = "givenName";
        /// <summary>
        /// Bit flags held in a signed 32-bit integer. The security-enabled bit is 0x80000000, so a
        /// global security group (0x80000000 | 0x2) reads back as -2147483646.
        /// </summary>
        public const string groupType = "groupType";
        /// <summary>
        /// The rootDSE's highest committed update sequence number. USNs are local to one server, so
        /// compare this only with uSNChanged values read from that same server.
        /// </summary>
        public const string highestCommittedUsn = "highestCommittedUsn";
        public const string homeDirectory = "homeDirectory";
        public const string homeDrive = "homeDrive";
        public const string homePhone = "homePhone";
        /// <summary>
        /// TRUE on deleted objects. A search returns those only when tombstones are enabled through
        /// IDirectorySearcher.Tombstone, and adding isDeleted=TRUE to the filter keeps only deleted
        /// objects.
        /// </summary>
        public const string isDeleted = "isDeleted";
        public const string info = "info";
        public const string initials = "initials";
        public const string instanceType = "instanceType";
        public const string isGlobalCatalogReady = "isGlobalCatalogReady";
        public const string isSynchronized = "isSynchronized";
        public const string l = "l";
        /// <summary>
        /// On deleted objects, the DN of the container the object was in when it was deleted.
        /// </summary>
        public const string lastKnownParent = "lastKnownParent";
        /// <summary>
        /// This is replicated, but it is rewritten only when the stored value is older than a sync
        /// interval (14 days less a random part by default). It can therefore trail the real last
        /// logon by that much.
        /// </summary>
        public const string lastLogonTimestamp = "lastLogonTimestamp";
        /// <summary>
        /// Not replicated: each domain controller holds its own value, so the latest logon is the
        /// largest value across all of them.
        /// </summary>
        public  const string lastLogon = "lastLogon";
        public const string lastLogoff = "lastLogoff";
        /// <summary>
        /// The value follows the schema's lDAPDisplayName casing; on schema entries it is the name
        /// LDAP clients use for the attribute or class.
        /// </summary>
        public const string ldapDisplayName = "lDAPDisplayName";
        public const string ldapServiceName = "ldapServiceName";
        /// <summary>
        /// The file time of the lockout; 0 means not locked, and writing 0 unlocks the account. A
        /// nonzero value whose lockout duration has passed no longer locks the account, so
        /// msDS-User-Account-Control-Computed is the surer test.
        /// </summary>
        public const string lockoutTime = "lockoutTime";
        public const string location = "location";
        /// <summary>
        /// lockoutDuration, lockOutObservationWindow, maxPwdAge and minPwdAge on the domain object
        /// hold negative counts of 100-nanosecond ticks. For example, one day is -864000000000,
        /// from 86,400 s × 10,000,000.
        /// </summary>
        public const string lockoutDuration = "lockoutDuration";
        public const string lockOutObservationWindow = "lockOutObservationWindow";
        public const string lockoutThreshold = "lockoutThreshold";
        public const string logonCount = "logonCount";
        public const string mail = "mail";
        public const string mailNickname = "mailNickname";
        public const string managedBy = "managedBy";
        public const string manager = "manager";
        public const string MaxConnectionTime = "MaxConnectionTime";
        public const string MaxDisconnectionTime = "MaxDisconnectionTime";
        public const string MaxIdleTime = "MaxIdleTime";
        public const string maxPwdAge = "maxPwdAge";
        public const string minPwdAge = "minPwdAge";
        public const string minPwdLength = "minPwdLength";
        /// <summary>
        /// A forward link holding member DNs on a group. memberOf is its read-only back-link, so
        /// membership changes are written to the group. AD returns large values in ranges such as
        /// member;range=0-1499.
        /// </summary>
        public const string member = "member";
        /// <summary>
        /// Computed from member links. It leaves out the primary group, which primaryGroupId
        /// records instead.
        /// </summary>
        public const string memberOf = "memberOf";
        public const string mobile = "mobile";
        public const string msExchMailboxGuid = "msExchMailboxGuid";
        public const string msExchMailboxSecurityDescriptor = "msExchMailboxSecurityDescriptor";
        /// <summary>
        /// The binary SID of the creating account; new SecurityIdentifier(bytes, 0) parses it into
        /// the type INameTranslate.TranslateSid takes.
        /// </summary>
        public const string mSDSCreatorSID = "mS-DS-CreatorSID";
        /// <summary>
        /// This and the following msDS- password and lockout names are attributes of fine-grained
        /// password settings objects. When several of these objects apply to one user, the lowest
        /// precedence value wins.
        /// </summary>
        public const string msDSPasswordSettingsPrecedence = "msDS-PasswordSettingsPrecedence";
        public const string msDSPasswordReversibleEncryptionEnabled = "msDS-PasswordReversibleEncryptionEnabled";
        public const string msDSPasswordHistoryLength = "msDS-PasswordHistoryLength";
        public const string msDSPasswordComplexityEnabled = "msDS-PasswordComplexityEnabled";
        public const string msDSMinimumPasswordLength = "msDS-MinimumPasswordLength";
        /// <summary>
        /// The msDS- age, window and duration values use the same negative tick format as
        /// maxPwdAge.
        /// </summary>
        public const string msDSMinimumPasswordAge = "msDS-MinimumPasswordAge";
        public const string msDSMaximumPasswordAge = "msDS-MaximumPasswordAge";
        public const string msDSLockoutThreshold = "msDS-LockoutThreshold";
        public const string msDSLockoutObservationWindow = "msDS-LockoutObservationWindow";
        public const string msDSLockoutDuration = "msDS-LockoutDuration";
        /// <summary>
        /// The back-link of msDS-PSOAppliesTo, listing the settings objects linked to a user or
        /// group.
        /// </summary>
        public const string msDSPSOApplied = "msDS-PSOApplied";
        /// <summary>
        /// A forward link on a settings object to the users and groups it applies to.
        /// </summary>
        public const string msDSPSOAppliesTo = "msDS-PSOAppliesTo";
        /// <summary>
        /// The value begins with ms-DS-, not msDS-. This name, msDS-UserAccountDisabled and
        /// msDS-UserDontExpirePassword are AD LDS attributes that take the place of
        /// userAccountControl bits there.
        /// </summary>
        public const string msDSUserAccountAutoLocked = "ms-DS-UserAccountAutoLocked";
        public const string msDSUserDontExpirePassword = "msDS-UserDontExpirePassword";
        /// <summary>
        /// Constructed, so it must be requested by name. Unlike userAccountControl, it reflects
        /// current lockout (bit 0x10) and password expiry (bit 0x800000).
        /// </summary>
        public const string msDSUserAccountControlComputed = "msDS-User-Account-Control-Computed";        
        public const string msDSUserAccountDisabled = "msDS-UserAccountDisabled";
        /// <summary>
        /// A constructed file time of password expiry, set to 0x7FFFFFFFFFFFFFFF when the password
        /// never expires.
        /// </summary>
        public const string msDSUserPasswordExpiryTimeComputed = "msDS-UserPasswordExpiryTimeComputed";        
        public const string name = "name";
        public const string namingContexts = "namingContexts";
        /// <summary>
        /// nCName and nETBIOSName sit on crossRef objects in the configuration partition and hold
        /// the partition DN and the domain's NetBIOS name. The NetBIOS name is the form
        /// INameTranslate.TranslateNTAccount takes as domainNetbiosName.
        /// </summary>
        public const string nCName = "nCName";
        public const string nETBIOSName = "nETBIOSName";
        /// <summary>
        /// A binary security descriptor. IDirectorySearcher.SecurityMasks selects which parts a
        /// search returns, and reading the SACL needs the matching privilege.
        /// </summary>
        public const string nTSecurityDescriptor = "nTSecurityDescriptor";
        /// <summary>
        /// Single-valued and indexed, unlike objectClass, which lists the whole class chain. For
        /// example, (objectClass=user) also matches computers, while (objectCategory=person) does
        /// not.
        /// </summary>
        public const string objectCategory = "objectCategory";
        public const string objectClass = "objectClass";
        /// <summary>
        /// The value is objectGUID, 16 bytes that new Guid(byte[]) turns into the usual text form.
        /// </summary>
        public const string objectGuid = "objectGUID";
        /// <summary>
        /// A binary SID; new SecurityIdentifier(bytes, 0) parses it.
        /// </summary>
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
        /// The RID of the primary group, which member and memberOf leave out. The group is the one
        /// whose primaryGroupToken equals this value, for example 513 for Domain Users.
        /// </summary>
        public const string primaryGroupId = "primaryGroupId";
        public const string primaryGroupToken = "primaryGroupToken";
        public const string pwdHistoryLength = "pwdHistoryLength";
        /// <summary>
        /// A file time. Writing 0 forces a password change at next logon, and writing -1 sets it to
        /// the current time.
        /// </summary>
        public const string pwdLastSet = "pwdLastSet";
        public const string ReconnectionAction = "ReconnectionAction";
        public const string rightsGuid = "rightsGuid";
        public const string rootDomainNamingContext = "rootDomainNamingContext";
        /// <summary>
        /// A legacy logon name, unique in the domain; for users it is at most 20 characters.
        /// </summary>
        public const string sAMAccountName = "sAMAccountName";
        /// <summary>
        /// Derived by the server from the object's kind and read-only; a normal user account is
        /// 0x30000000 (805306368).
        /// </summary>
        public const string sAMAccountType = "sAMAccountType";
        /// <summary>
        /// The 16-byte GUID of an attribute or class, which access control entries name as their
        /// object type.
        /// </summary>
        public const string schemaIDGUID = "schemaIDGUID";
        public const string schemaNamingContext = "schemaNamingContext";
        public const string scriptPath = "scriptPath";
        public const string serverName = "serverName";
        public const string showInAddressBook = "showInAddressBook";
        public const string sn = "sn";
        public const string st = "st";
        public const string streetAddress = "streetAddress";
        public const string subschemaSubentry = "subschemaSubentry";
        public const string supportedCapabilities = "supportedCapabilities";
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
        /// <summary>
        /// Constructed SIDs of every group the object belongs to, including nested groups and the
        /// primary group. AD computes it only on a base-scope read of one object, so set
        /// SearchScope.Base.
        /// </summary>
        public const string tokenGroups = "tokenGroups";
        public const string tokenGroupsGlobalAndUniversal = "tokenGroupsGlobalAndUniversal";
        public const string tokenGroupsNoGCAcceptable = "tokenGroupsNoGCAcceptable";
        public const string title = "title";
        public const string userPrincipalName = "userPrincipalName";
        /// <summary>
        /// Bit flags: 0x2 is disabled, 0x200 a normal account and 0x10000 password never expires,
        /// so a disabled normal user reads 514 (0x200 + 0x2). Lockout is read from
        /// msDS-User-Account-Control-Computed instead.
        /// </summary>
        public const string userAccountControl = "userAccountControl";
        /// <summary>
        /// Per server, like highestCommittedUsn. Objects whose uSNChanged is above a saved
        /// highestCommittedUsn have changed since then, but only when both values come from the
        /// same server.
        /// </summary>
        public const string uSNChanged = "uSNChanged";
        public const string uSNCreated = "uSNCreated";
        public const string validAccesses = "validAccesses";
        public const string wWWHomePage = "wWWHomePage";
        public const string whenChanged = "whenChanged";
        public const string whenCreated = "whenCreated";
    }
}
