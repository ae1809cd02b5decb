/*
 * Holds process-wide defaults and fixed name tables for the snap-in: which directory attributes to
 * drop, which large-integer attributes hold time spans or points in time, search paging, limit and
 * scope, and the property set returned for each kind of object. It also holds string constants for
 * custom verbs, error message templates, container RDNs and attribute syntax names. All settings
 * are static fields behind public get/set properties, so one assignment changes the value every
 * later reader in the process sees. Each array getter hands out the stored array itself, so
 * changing an element in place also changes the shared default.
 */
using System;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn
{
    public static class SnapinSettings
    {
        #region Snapin Properties
        /// <summary>
        /// Attribute names dropped by default. These are mostly computed, back-link, replication,
        /// security or bookkeeping attributes, plus many product-specific edsa/edsva and msExch
        /// names. The getter returns this same array instance, so a caller that edits an element in
        /// place alters the default for everyone.
        /// </summary>
        private static string[] defaultExcludedProperties = new string[] { "allowedAttributes", "allowedAttributesEffective", "allowedChildClasses", "allowedChildClassesEffective", "altRecipientBL", "aNR", "assocRemoteDXA", "attributeTypes", "authOrigBL", "badPasswordTime", "badPwdCount", "bridgeheadServerListBL", "canonicalName", "cn", "createTimeStamp", "creationTime", "dbcsPwd", "directReports", "distinguishedName", "dITContentRules", "dLMemRejectPermsBL", "dLMemSubmitPermsBL", "domainReplica", "dSCorePropagationData", "edsaAdminGroup", "edsaAllExchangeTasks", "edsaAllowedExtRightsEffective", "edsaAllowedMoveClassesEffective", "edsaCanBeMadeDynamicGroup", "edsaControlledObjectGUID", "edsaDelegatedPermissions", "edsaExchangeTasksAvailable", "edsaHasAPOLinks", "edsaHasATLinks", "edsaIsMsExchangePresent", "edsaIsPredefined", "edsaJoinComputerToDomain", "edsaLicenseDaysBeforeExpire", "edsaLicenseInfoPerDomain", "edsaLicenseUsersUsed", "edsaMember", "edsaMemberIndirect", "edsaMemberOf", "edsaMemberOfIndirect", "edsaMsExchMixedMode", "edsaNTSecurityDescriptor", "edsaObjectRightsEffective", "edsaPerfCPUTime", "edsaPerfUpTime", "edsaPerfVirtualMemory", "edsaResourcesContainerDN", "edsaShareFolderSecurityDescriptor", "edsaSystemObject", "edsaTaskState", "edsaUsnChanged", "edsaVersionComments", "edsaVersionCompanyName", "edsaVersionFileDescription", "edsaVersionFileVersion", "edsaVersionInternalName", "edsaVersionLegalCopyright", "edsaVersionLegalTrademarks", "edsaVersionOriginalFilename", "edsaVersionPrivateBuild", "edsaVersionProductName", "edsaVersionProductVersion", "edsaVersionSpecialBuild", "edsvaContainment", "edsvaDomainDN", "edsvaDomainDNS", "edsvaForestList", "edsvaIsObjectHistoryEnabled", "edsvaParentCanonicalName", "edsvaPrintableName", "entryTTL", "extendedAttributeInfo", "extendedClassInfo", "fromEntry", "frsComputerReferenceBL", "fRSMemberReferenceBL", "gidNumber", "homeMDBBL", "homeMTA", "homeMDB", "instanceType", "isCriticalSystemObject", "isPrivilegeHolder", "lastLogoff", "lastLogon", "lastLogonTimestamp", "logonCount", "managedObjects", "manager", "managedBy", "mAPIRecipient", "masteredBy", "mDBUseDefaults", "memberOf", "modifiedCount", "modifiedCountAtLastProm", "modifyTimeStamp", "msCOM-PartitionSetLink", "msCOM-UserLink", "msDS-Approx-Immed-Subordinates", "msDS-Auxiliary-Classes", "msDS-Cached-Membership", "msDS-Cached-Membership-Time-Stamp", "msDS-ExecuteScriptPassword", "msDS-KeyVersionNumber", "msDs-masteredBy", "msDS-MembersForAzRoleBL", "msDS-NCReplCursors", "msDS-NCReplInboundNeighbors", "msDS-NCReplOutboundNeighbors", "msDS-NonMembersBL", "msDS-ObjectReferenceBL", "msDS-OperationsForAzRoleBL", "msDS-OperationsForAzTaskBL", "msDS-QuotaEffective", "msDS-QuotaUsed", "msDS-ReplAttributeMetaData", "msDS-ReplicationEpoch", "msDS-ReplValueMetaData", "msDS-RetiredReplNCSignatures", "msDS-TasksForAzRoleBL", "msDS-TasksForAzTaskBL", "msDS-TopQuotaUsage", "msDS-User-Account-Control-Computed", "msExchAddressListServiceBL", "msExchAppliesToSmtpVSBL", "msExchBridgeheadedLocalConnectorsDNBL", "msExchBridgeheadedRemoteConnectorsDNBL", "msExchChildSyncAgreements", "msExchConferenceMailboxBL", "msExchConferenceZoneBL", "msExchExchangeServerLink", "msExchExportContainersBL", "msExchHomeRoutingGroupDNBL", "msExchMailboxGuid", "msExchMailboxSecurityDescriptor", "msExchMasterServiceBL", "msExchMCUHostsSitesBL", "msExchOwningPFTreeBL", "msExchPolicyListBL", "msExchPoliciesIncluded", "msExchResponsibleMTAServerBL", "msExchRoutingGroupMembersBL", "msExchSchemaPolicyConsumers", "msExchUseOABBL", "msRTCSIP-PrimaryUserAddress", "msRTCSIP-UserEnabled", "msRTCSIP-PrimaryHomeServer", "msRTCSIP-FederationEnabled", "msRTCSIP-InternetAccessEnabled", "netbootSCPBL", "nextRID", "nonSecurityMemberBL", "ntPwdHistory", "nTSecurityDescriptor", "objectCategory", "objectClass", "objectClasses", "objectGUID", "objectSid", "ownerBL", "parentGUID", "partialAttributeDeletionList", "partialAttributeSet", "pekList", "possibleInferiors", "prefixMap", "primaryGroupID", "primaryGroupToken", "proxyAddresses", "publicDelegatesBL", "pwdLastSet", "queryPolicyBL", "replPropertyMetaData", "replUpToDateVector", "repsFrom", "repsTo", "revision", "rIDNextRID", "rIDPreviousAllocationPool", "sAMAccountType", "schemaUpdate", "sDRightsEffective", "serverReferenceBL", "serverState", "showInAddressBook", "sIDHistory", "siteObjectBL", "structuralObjectClass", "subRefs", "subSchemaSubEntry", "supplementalCredentials", "supportingStackBL", "systemFlags", "tokenGroups", "tokenGroupsGlobalAndUniversal", "tokenGroupsNoGCAcceptable", "unauthOrigBL", "uidNumber", "uSNChanged", "uSNCreated", "uSNLastObjRem", "whenChanged", "whenCreated" };
        /// <summary>
        /// True only when the list is non-null and has at least one name. Assigning null or an
        /// empty array, for example new string[0], turns this false, and callers can test it
        /// instead of checking for null themselves.
        /// </summary>
        public static bool DefaultExcludedPropertiesAreSet
        {
            get { return ((defaultExcludedProperties != null) && (defaultExcludedProperties.Length > 0)); }
        }
        public static string[] DefaultExcludedProperties
        {
            get { return defaultExcludedProperties; }
            // No validation or copy happens here: null, an empty array or duplicate names are
            // stored as given, and the caller's array becomes the shared one.
            set { defaultExcludedProperties = value; }
        }

        /// <summary>
        /// Active Directory computes the tokenGroups family only for base-scope searches, so these
        /// three names are kept separate for searches of wider scope. All three also appear in the
        /// general exclusion list above.
        /// </summary>
        private static string[] defaultPropertiesExcludedFromNonBaseSearch = new string[] { "tokenGroups", "tokenGroupsGlobalAndUniversal", "tokenGroupsNoGCAcceptable" };
        /// <summary>
        /// Same rule as the other AreSet checks: false for null or a zero-length array.
        /// </summary>
        public static bool DefaultPropertiesExcludedFromNonBaseSearchAreSet
        {
            get { return ((defaultPropertiesExcludedFromNonBaseSearch != null) && (defaultPropertiesExcludedFromNonBaseSearch.Length > 0)); }
        }
        public static string[] DefaultPropertiesExcludedFromNonBaseSearch
        {
            get { return defaultPropertiesExcludedFromNonBaseSearch; }
            set { defaultPropertiesExcludedFromNonBaseSearch = value; }
        }

        /// <summary>
        /// Active Directory stores these Integer8 attributes as negative counts of 100-nanosecond
        /// ticks. For example, -864000000000 ticks is minus one day (86,400 s × 10,000,000), which
        /// reads as a duration of one day. The four msDS- names here also appear in the
        /// password-settings output list further down.
        /// </summary>
        private static string[] integer8AttributesThatContainNegativeTimeSpans = new string[] { "lockoutDuration", "maxPwdAge", "minPwdAge", "lockOutObservationWindow", "msDS-LockoutDuration", "msDS-MaximumPasswordAge", "msDS-MinimumPasswordAge", "msDS-LockoutObservationWindow" };
        /// <summary>
        /// False when the list is null or empty. Callers that check this first avoid iterating a
        /// null array.
        /// </summary>
        public static bool Integer8AttributesThatContainNegativeTimeSpansAreSet
        {
            get { return ((integer8AttributesThatContainNegativeTimeSpans != null) && (integer8AttributesThatContainNegativeTimeSpans.Length > 0)); }
        }
        public static string[] Integer8AttributesThatContainNegativeTimeSpans
        {
            get { return integer8AttributesThatContainNegativeTimeSpans; }
            set { integer8AttributesThatContainNegativeTimeSpans = value; }
        }

        /// <summary>
        /// Attributes whose large-integer value is a moment in time rather than a span. Active
        /// Directory Integer8 timestamps such as pwdLastSet count 100-nanosecond intervals from the
        /// Windows file-time epoch, the form DateTime.FromFileTimeUtc reads. The setter, like the
        /// others, stores whatever array it is given.
        /// </summary>
        private static string[] integer8AttributesThatContainDateTimes = new string[] { "badPasswordTime", "pwdLastSet", "whenChanged", "whenCreated", "accountExpires", "lastLogon", "lastLogonTimestamp", "lastLogoff", "lockoutTime" };
        public static bool Integer8AttributesThatContainDateTimesAreSet
        {
            get { return ((integer8AttributesThatContainDateTimes != null) && (integer8AttributesThatContainDateTimes.Length > 0)); }
        }
        public static string[] Integer8AttributesThatContainDateTimes
        {
            get { return integer8AttributesThatContainDateTimes; }
            set { integer8AttributesThatContainDateTimes = value; }
        }

        /// <summary>
        /// Default page size for directory searches. The setter accepts any int, including zero or
        /// negatives. In DirectorySearcher terms a PageSize of 0 means paging is off.
        /// </summary>
        private static int defaultPageSize = 50;
        public static int DefaultPageSize
        {
            get { return defaultPageSize; }
            set { defaultPageSize = value; }
        }

        /// <summary>
        /// Default cap on returned entries. No range check happens here, so a negative value is
        /// stored as-is.
        /// </summary>
        private static int defaultSizeLimit = 1000;
        public static int DefaultSizeLimit
        {
            get { return defaultSizeLimit; }
            set { defaultSizeLimit = value; }
        }

        /// <summary>
        /// Subtree searches the base object and every object beneath it. OneLevel and Base are the
        /// narrower SearchScope choices.
        /// </summary>
        private static System.DirectoryServices.SearchScope defaultSearchScope = SearchScope.Subtree;
        public static System.DirectoryServices.SearchScope DefaultSearchScope
        {
            get { return defaultSearchScope; }
            set { defaultSearchScope = value; }
        }

        private static WildcardMode defaultWildcardMode = WildcardMode.Default;
        public static WildcardMode DefaultWildcardMode
        {
            get { return defaultWildcardMode; }
            set { defaultWildcardMode = value; }
        }

        /// <summary>
        /// Properties returned by default for user objects. Like the group, computer and
        /// password-settings lists, it starts with the same eight names as the generic list at the
        /// end of this class. Those are separate literals, so editing one list does not change the
        /// others. Several names here, such as objectGUID, objectSid, manager and whenCreated, are
        /// also in the default exclusion list.
        /// </summary>
        private static string[] defaultOutputPropertiesForUserObject = new string[] { "description", "displayName", "name", "objectClass", "objectGUID", "objectSid", "whenChanged", "whenCreated", "l", "company", "department", "facsimileTelephoneNumber", "givenName", "mail", "homePhone", "initials", "sn", "sAMAccountName", "manager", "mobile", "physicalDeliveryOfficeName", "pager", "primaryGroupId", "telephoneNumber", "postalCode", "postOfficeBox", "st", "streetAddress", "title", "userPrincipalName", "wWWHomePage" };
        public static string[] DefaultOutputPropertiesForUserObject
        {
            get { return defaultOutputPropertiesForUserObject; }
            set { defaultOutputPropertiesForUserObject = value; }
        }

        /// <summary>
        /// Group output properties. proxyAddresses, managedBy and primaryGroupToken are also in the
        /// default exclusion list.
        /// </summary>
        private static string[] defaultOutputPropertiesForGroupObject = new string[] { "description", "displayName", "name", "objectClass", "objectGUID", "objectSid", "whenChanged", "whenCreated", "mailNickname", "mail", "proxyAddresses", "sAMAccountName", "groupType", "managedBy", "primaryGroupToken" };
        public static string[] DefaultOutputPropertiesForGroupObject
        {
            get { return defaultOutputPropertiesForGroupObject; }
            set { defaultOutputPropertiesForGroupObject = value; }
        }

        /// <summary>
        /// Computer output properties: the shared eight names plus account, host and
        /// operating-system attributes.
        /// </summary>
        private static string[] defaultOutputPropertiesForComputerObject = new string[] { "description", "displayName", "name", "objectClass", "objectGUID", "objectSid", "whenChanged", "whenCreated", "sAMAccountName", "userAccountControl", "mS-DS-CreatorSID", "dNSHostName", "location", "managedBy", "operatingSystem", "operatingSystemVersion", "operatingSystemServicePack" };
        public static string[] DefaultOutputPropertiesForComputerObject
        {
            get { return defaultOutputPropertiesForComputerObject; }
            set { defaultOutputPropertiesForComputerObject = value; }
        }

        /// <summary>
        /// Output properties for password settings objects. msDS-LockoutDuration,
        /// msDS-MaximumPasswordAge, msDS-MinimumPasswordAge and msDS-LockoutObservationWindow are
        /// the negative time-span attributes listed earlier, so their raw values are negative tick
        /// counts.
        /// </summary>
        private static string[] defaultOutputPropertiesForPasswordSettingsObject = new string[] { "description", "displayName", "name", "objectClass", "objectGUID", "objectSid", "whenChanged", "whenCreated", "msDS-PSOAppliesTo", "msDS-LockoutDuration", "msDS-LockoutThreshold", "msDS-MaximumPasswordAge", "msDS-MinimumPasswordAge", "msDS-MinimumPasswordLength", "msDS-PasswordComplexityEnabled", "msDS-PasswordHistoryLength", "msDS-PasswordSettingsPrecedence", "msDS-LockoutObservationWindow", "msDS-PasswordReversibleEncryptionEnabled" };
        public static string[] DefaultOutputPropertiesForPasswordSettingsObject
        {
            get { return defaultOutputPropertiesForPasswordSettingsObject; }
            set { defaultOutputPropertiesForPasswordSettingsObject = value; }
        }

        /// <summary>
        /// The eight names that also open every per-class output list above.
        /// </summary>
        private static string[] defaultOutputPropertiesForAdObject = new string[] { "description", "displayName", "name", "objectClass", "objectGUID", "objectSid", "whenChanged", "whenCreated" };
        public static string[] DefaultOutputPropertiesForAdObject
        {
            get { return defaultOutputPropertiesForAdObject; }
            set { defaultOutputPropertiesForAdObject = value; }
        }
        #endregion
    }

    #region Custom verbs
    /// <summary>
    /// Verb strings kept as const. A const value is copied into each assembly that references it at
    /// compile time, so changing one here needs those assemblies rebuilt before they see the new
    /// text. The class is not static but has no instance members.
    /// </summary>
    public class CustomVerbs
    {
        public const string Deprovision = "Deprovision";
        public const string Approve = "Approve";
        public const string Reject = "Reject";
    }
    #endregion

    #region Message templates
    /// <summary>
    /// Composite-format templates for string.Format. For example, Format(EUnsupportedInputType,
    /// "String", "User") yields "The input object is of an unsupported class: &lt;String&gt;. This
    /// cmdlet supports only &lt;User&gt; objects." Supplying fewer arguments than the highest
    /// placeholder index needs makes string.Format throw FormatException. Templates without
    /// placeholders can be used as they are.
    /// </summary>
    public class MessageTemplates
    {
        public const string ECannotResolveIdentityFor = "Cannot resolve identity: '{0}' for {1}.";
        public const string ECannotChangePredefined = "LegacyObject '{0}' is predefined and can't be changed.";
        public const string ECannotRemovePredefined = "LegacyObject '{0}' is predefined and can't be removed.";
        public const string EInvalidClassName = "Invalid class name specified: {0}";
        public const string ENotArsConnection = "This cmdlet requires a connection to the ActiveRoles Server Administration Service, so the Proxy parameter must be used to establish the connection.";
        public const string EArsConnectionIsInvalid = "This cmdlet doesn't support a connection to the ActiveRoles Server Administration Server.";
        public const string EObjectIsNotDeleted = "LegacyObject '{0}' is not deleted.";
        public const string EUnsupportedInputType = "The input object is of an unsupported class: <{0}>. This cmdlet supports only <{1}> objects.";
        public const string EServerCouldNotBeContacted = "Server not exists or could not be contacted.";
        public const string EAccessIsDenied = "Access is denied. You have insufficient rights to perform this operation.";
        public const string EPasswordPolicyViolation = "Password doesn't conform password policy.";
        public const string ECannotUseAccountNameInAdam = "AD LDS objects can't be referenced by account name.";
        public const string ERightsParameterOmitted = "At least one of these parameters must be supplied: -Rights, -ValidatedWrite, -ExtendedRight";
        public const string WOnlyExplicitPermissinsReturned = "Only explicit permissions were displayed. To display inherited and AD default permissions use -Inherited and -SchemaDefault switches respectively.";
    }
    #endregion

    #region Naming contexts
    /// <summary>
    /// Each value is a single relative name ("CN=..."), not a full distinguished name. To address
    /// the container it must be prefixed to a parent DN, for example "CN=AT Links" + "," +
    /// parentDn.
    /// </summary>
    public class NamingContexts
    {
        public const string ChangeTrackingLogConfigurationRDN = "CN=Change Tracking Log Configuration";
        public const string ATLinks = "CN=AT Links";
        public const string AccessTemplates = "CN=Access Templates";
        public const string ADAM = "CN=AD LDS (ADAM)";
    }
    #endregion

    #region Syntax names
    /// <summary>
    /// Attribute syntax names and their grouping by the .NET type a value maps to. Note that
    /// LargeInteger holds the text "INTEGER8", so any comparison must use the constant rather than
    /// the member name. Boolean, LargeInteger and UTC-unrelated names such as PresentationAddress
    /// are placed as shown below.
    /// </summary>
    public static class SyntaxNames
    {
        public const string Boolean = "Boolean";
        public const string CaseExactString = "CaseExactString";
        public const string CaseIgnoreString = "CaseIgnoreString";
        public const string DirectoryString = "DirectoryString";
        public const string DN = "DN";
        public const string Enumeration = "Enumeration";
        public const string GeneralizedTime = "GeneralizedTime";
        public const string IA5String = "IA5String";
        public const string Integer = "Integer";
        public const string LargeInteger = "INTEGER8";
        public const string NumericString = "NumericString";
        public const string OctetString = "OctetString";
        public const string OID = "OID";
        public const string PresentationAddress = "PresentationAddress";
        public const string Sid = "Sid";
        public const string UTCTime = "UTCTime";

        /// <summary>
        /// static readonly fixes only the array reference; its elements can still be reassigned.
        /// Sid is grouped with OctetString because both hold raw bytes. Boolean and LargeInteger
        /// belong to none of the four groups, so a lookup that checks only these arrays finds
        /// neither of them.
        /// </summary>
        public static readonly string[] OctetStringSyntaxes = new string[] { OctetString, Sid };
        public static readonly string[] StringSyntaxes = new string[] { CaseExactString, CaseIgnoreString, DirectoryString, DN, IA5String, NumericString, OID, PresentationAddress };
        public static readonly string[] Int32Syntaxes = new string[] { Enumeration, Integer };
        /// <summary>
        /// UTCTime and GeneralizedTime both carry a timestamp as text. Integer8 timestamps are not
        /// in this group; they are recognised by attribute name through the
        /// Integer8AttributesThatContainDateTimes setting instead.
        /// </summary>
        public static readonly string[] DateSyntaxes = new string[] { UTCTime, GeneralizedTime };
    }
    #endregion
}
