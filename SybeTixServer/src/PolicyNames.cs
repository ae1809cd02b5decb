/*
 * Holds string constants that name policies, and converts between those names and numeric legacy
 * IDs through two switch tables that mirror each other. GetLegacyIDFromName maps a name to its ID,
 * and GetNameFromLegacyID maps the ID back. Both switches hold the same name/ID pairs, so any name
 * that has an ID round-trips: Script gives 3, and 3 gives Script again. Constants whose trailing
 * comment reads (does not exist) have no case in either switch. They convert to 0, and the reverse
 * method never returns them. Neither method keeps state, so they can be called in any order.
 */
namespace SybeTixServer
{
    /// <summary>
    /// Utility class for policy names.
    /// </summary>
    public static class PolicyNames
    {
        /// <summary>
        /// The trailing number on each constant is the value both switches use for it. The same
        /// string "ChangeHistoryLogFilter" also names a parameter in PolicyParameterNames, which
        /// maps it to 78. Which class is asked therefore decides the result: 48 here, 78 there.
        /// </summary>
        public const string ChangeHistoryLogFilter = "ChangeHistoryLogFilter"; // 48
        /// <summary>
        /// CreateMailbox (524288) and ChangeFilterTemporaryPolicy (524289) sit far above every
        /// other ID. The switches match them like any other case, and both values fit in the int
        /// the two methods take and return.
        /// </summary>
        public const string CreateMailbox = "CreateMailbox"; // 524288
        /// <summary>
        /// The DP-prefixed constants map to 52 through 57, then 64 and 65. Their declaration order
        /// does not follow ID order. That has no effect, because a switch matches by value, not by
        /// position.
        /// </summary>
        public const string DPUserAccountDeactivation = "DPUserAccountDeactivation"; // 52
        public const string DPGroupMembershipRemoval = "DPGroupMembershipRemoval"; // 54
        public const string DPUserAccountRelocation = "DPUserAccountRelocation"; // 53
        public const string DPExchangeMailbox = "DPExchangeMailbox"; // 56
        public const string DPHomeFolder = "DPHomeFolder"; // 55
        /// <summary>
        /// The ID jumps from the DP run of 52 to 57 straight to 64. IDs 58 through 63 have no
        /// policy, so GetNameFromLegacyID returns an empty string for each of them.
        /// </summary>
        public const string DPUserAccountDeletion = "DPUserAccountDeletion"; // 64
        public const string DPNotificationDistribution = "DPNotificationDistribution"; // 57
        public const string DPReportDistribution = "DPReportDistribution"; // 65
        public const string DynamicGroups = "DynamicGroups"; // 22
        public const string EmailAliasGeneration = "EmailAliasGeneration"; // 69
        /// <summary>
        /// HomeDirShare (5) is the only ID between Script (3) and the run starting at
        /// ValidateScript (16). IDs 4 and 6 through 15 convert to an empty string.
        /// </summary>
        public const string HomeDirShare = "HomeDirShare"; // 5
        public const string HomeFolderRestriction = "HomeFolderRestriction"; // 80
        /// <summary>
        /// This string equals PolicyParameterNames.MailboxStoreSelection, which that class maps to
        /// 182. This class maps the same string to 68.
        /// </summary>
        public const string MailboxStoreSelection = "MailboxStoreSelection"; // 68
        public const string ObjectMembership = "ObjectMembership"; // 51
        public const string PropertyGenerationAndValidation = "PropertyGenerationAndValidation"; // 35
        public const string Script = "Script"; // 3
        public const string UserLogonName = "UserLogonName"; // 70
        /// <summary>
        /// UndoDeprovisioning (82) is the highest ID below the two large values, so every ID from
        /// 83 to 524287 is unknown here.
        /// </summary>
        public const string UndoDeprovisioning = "UndoDeprovisioning"; // 82

        // Legacy CC names
        public const string AccessTemplate = "AccessTemplate"; // 41
        /// <summary>
        /// Names marked (does not exist) have no case. GetLegacyIDFromName returns 0 for them, the
        /// same value it returns for an unknown or misspelled string, so a 0 result cannot tell
        /// these two situations apart.
        /// </summary>
        public const string AteLinks = "AteLinks"; // (does not exist)
        public const string ApeLinks = "ApeLinks"; // (does not exist)
        public const string CheckPolicyCompliance = "CheckPolicyCompliance"; // 40
        public const string ControlRights = "ControlRights"; // 25
        public const string DefaultGenerationRules = "DefaultGenerationRules"; // 24
        public const string DeleteLinksControl = "DeleteLinksControl"; // 36
        /// <summary>
        /// Deprovisioning (66) sits between DPReportDistribution (65) and MailboxStoreSelection
        /// (68). ID 67 is unassigned, so GetNameFromLegacyID(67) yields an empty string.
        /// </summary>
        public const string Deprovisioning = "Deprovisioning"; // 66
        /// <summary>
        /// This constant holds "DomainCredentials", the same string as the DomainCredentials
        /// constant further down, so the two compare equal. Neither has a switch case. One switch
        /// cannot hold two case labels with the same string value, because duplicate labels do not
        /// compile, so at most one of them could ever be given an ID.
        /// </summary>
        public const string DomainAccountCredentials = "DomainCredentials"; // (does not exist)
        public const string DrpPeriod = "DrpPeriod"; // (does not exist)
        public const string DSHeuristics = "DSHeuristics"; // (does not exist)
        public const string ExchangeAttributes = "ExchangeAttributes"; // 21
        public const string FillControlObjectDN = "FillControlObjectDN"; // 33
        public const string GroupTypeRestrictions = "GroupTypeRestrictions"; // 23
        public const string InitProfilePath = "InitProfilePath"; // 71
        public const string LicenseUpdate = "LicenseUpdate"; // 37
        public const string MixedDomain = "MixedDomain"; // (does not exist)
        public const string MoveTargets = "MoveTargets"; // 31
        public const string PrintQueueCreation = "PrintQueueCreation"; // 19
        public const string QueryBasedDistributionLists = "QueryBasedDistributionLists"; // 38
        public const string ReplicationRole = "ReplicationRole"; // (does not exist)
        public const string Schedule = "Schedule"; // 30
        public const string SchemaCache = "SchemaCache"; // 32
        public const string SchemaLimitations = "SchemaLimitations"; // 26
        public const string ScpChanges = "ScpChanges"; // (does not exist)
        public const string SelectDc = "SelectDc"; // (does not exist)
        public const string SslOptions = "SslOptions"; // (does not exist)
        public const string ValidateMailAddress = "ValidateMailAddress"; // 20
        public const string ValidateManagedDomain = "ValidateManagedDomain"; // 17
        public const string ValidateScript = "ValidateScript"; // 16
        public const string UniqueName = "UniqueName"; // 18
        public const string AccessCheck = "AccessCheck"; // (does not exist)
        // Methods legacy policy names:
        // "AccessTemplate"
        public const string AccessTemplateCacheUpdate = "AccessTemplateCacheUpdate"; // (does not exist)
        // "AccessTemplateLinkCtrlObj"
        public const string AccessTemplateLinkCacheUpdate = "AccessTemplateLinkCacheUpdate"; // (does not exist)
        /// <summary>
        /// From AccessTemplateCacheUpdate down to ProtocolSettings, only
        /// ChangeFilterTemporaryPolicy and AllowSubtreeDeletion have switch cases. Every other
        /// constant in that range converts to 0.
        /// </summary>
        public const string ActiveDirectoryNodeSearch = "ActiveDirectoryNodeSearch"; // (does not exist)
        // "ApeLinkCtrlObj"
        public const string AddEffectivePolicyObjects = "AddEffectivePolicyObjects"; // (does not exist)
        public const string AddLookupData = "AddLookupData"; // (does not exist)
        public const string AddManagedDomain = "AddManagedDomain"; // (does not exist)
        public const string AddPolicyInheritanceLevels = "AddPolicyInheritanceLevels"; // (does not exist)
        public const string AddPolicyList = "AddPolicyList"; // (does not exist)
        // "ApprovalTaskConfiguration"
        public const string ApprovalTaskConfigurationCacheUpdate = "ApprovalTaskConfigurationCacheUpdate"; // (does not exist)
        public const string AttributeHandler = "AttributeHandler"; // (does not exist)
        public const string AttributeScopeQuerySearch = "AttributeScopeQuerySearch"; // (does not exist)
        public const string CachedLookup = "CachedLookup"; // (does not exist)
        public const string DNLookup = "DNLookup"; // (does not exist)
        public const string DatabaseGuidLookup = "DatabaseGuidLookup"; // (does not exist)
        public const string DomainCacheConfig = "DomainCacheConfig"; // (does not exist)
        /// <summary>
        /// Its value equals DomainAccountCredentials above. Passing either constant to
        /// GetLegacyIDFromName gives 0.
        /// </summary>
        public const string DomainCredentials = "DomainCredentials"; // (does not exist)
        public const string DomainGuidLookup = "DomainGuidLookup"; // (does not exist)
        public const string DomainAccountNameLookup = "DomainAccountNameLookup"; // (does not exist)
        public const string DomainSidLookup = "DomainSidLookup"; // (does not exist)
        public const string EventReportPeriod = "EventReportPeriod"; // (does not exist)
        public const string GlobalInitialization = "GlobalInitialization"; // (does not exist)
        public const string GroupPolicyNodesFiltering = "GroupPolicyNodesFiltering"; // (does not exist)
        public const string LaunchDeprovisioning = "LaunchDeprovisioning"; // (does not exist)
        public const string LoadNewLocale = "LoadNewLocale"; // (does not exist)
        public const string LsaReverseLookup = "LsaReverseLookup"; // (does not exist)
        public const string LsaSidLookup = "LsaSidLookup"; // (does not exist)
        public const string LsaSidLookupByTrustedDomains = "LsaSidLookupByTrustedDomains"; // (does not exist)
        // "MixedDomainCheck"
        public const string ManagedUnitCacheUpdate = "ManagedUnitCacheUpdate"; // (does not exist)
        public const string ManagedUnitSearch = "ManagedUnitSearch"; // (does not exist)
        public const string MarkSearchResult = "MarkSearchResult"; // (does not exist)
        public const string ParentManagedUnitCacheUpdate = "ParentManagedUnitCacheUpdate"; // (does not exist)
        public const string PolicyObjectCacheUpdate = "PolicyObjectCacheUpdate"; // (does not exist)
        // "PolicyObjectLinkCacheUpdate"
        public const string PolicyObjectLinkCacheUpdate = "PolicyObjectLinkCacheUpdate"; // (does not exist)
        public const string PrepareNativeRequest = "PrepareNativeRequest"; // (does not exist)
        public const string PrepareRequest = "PrepareRequest"; // (does not exist)
        public const string ProcessPolicyObjectLinks = "ProcessPolicyObjectLinks"; // (does not exist)
        // "QueryBasedDnsCacheUpdate" = "QueryBasedDistributionLists"
        // "QueryBasedGroupCacheUpdate" = "QueryBasedDistributionLists"
        public const string ReplPartner = "ReplPartner"; // (does not exist)
        // "ReplicationRole"
        // "ReplResultType"
        // "ReplSchedule"
        // "ReplSchema"
        public const string SearchResultPostGet = "SearchResultPostGet"; // (does not exist)
        public const string SetDeprovisionStatus = "SetDeprovisionStatus"; // (does not exist)
        // "SslOptionsPolicyObject"
        public const string RequestRestrictions = "RequestRestrictions"; // (does not exist)
        public const string ValidateRequestDN = "ValidateRequestDN"; // (does not exist)
        public const string WellKnownSidAndNameLookup = "WellKnownSidAndNameLookup"; // (does not exist)
        public const string GroupFamily = "GroupFamily"; // (does not exist)
        public const string GetEffectivePolicyFormatResults = "GetEffectivePolicyFormatResults"; // (does not exist)
        public const string ManagedUnitCondListCleanup = "ManagedUnitCondListCleanup"; // (does not exist)
        public const string CheckCredentialForSubscCleanup = "CheckCredentialForSubscCleanup"; // (does not exist)
        /// <summary>
        /// It is declared among the ID-less names, yet both switches map it to 524289, one above
        /// CreateMailbox at 524288.
        /// </summary>
        public const string ChangeFilterTemporaryPolicy = "ChangeFilterTemporaryPolicy"; // 524289
        public const string UserPrincipalName = "UserPrincipalName"; // (does not exist)
        public const string ValidateAdamInstance = "ValidateAdamInstance"; // (does not exist)
        /// <summary>
        /// It maps to 81, between HomeFolderRestriction (80) and UndoDeprovisioning (82), in both
        /// switches.
        /// </summary>
        public const string AllowSubtreeDeletion = "AllowSubtreeDeletion"; // 81
        // Available since AD LDS support
        public const string ProtocolSettings = "ProtocolSettings"; // (does not exist)

        // Returns legacy ID for the specified policy name
        // or 0 (zero) if the policy name is unknown.
        public static int GetLegacyIDFromName(string name)
        {
            // A C# switch on a string compares ordinally and case-sensitively, so "script" or "
            // Script" falls through to 0. A null name matches no case and also returns 0 without
            // throwing.
            switch (name)
            {
                // Cases run in ascending ID order to mirror GetNameFromLegacyID. A new pair has to
                // be added to both switches, or the name stops round-tripping.
                case Script:
                    return 3;
                case HomeDirShare:
                    return 5;
                case ValidateScript:
                    return 16;
                case ValidateManagedDomain:
                    return 17;
                case UniqueName:
                    return 18;
                case PrintQueueCreation:
                    return 19;
                case ValidateMailAddress:
                    return 20;
                case ExchangeAttributes:
                    return 21;
                case DynamicGroups:
                    return 22;
                case GroupTypeRestrictions:
                    return 23;
                case DefaultGenerationRules:
                    return 24;
                case ControlRights:
                    return 25;
                case SchemaLimitations:
                    return 26;
                case Schedule:
                    return 30;
                case MoveTargets:
                    return 31;
                case SchemaCache:
                    return 32;
                case FillControlObjectDN:
                    return 33;
                case PropertyGenerationAndValidation:
                    return 35;
                case DeleteLinksControl:
                    return 36;
                case LicenseUpdate:
                    return 37;
                case QueryBasedDistributionLists:
                    return 38;
                case CheckPolicyCompliance:
                    return 40;
                case AccessTemplate:
                    return 41;
                case ChangeHistoryLogFilter:
                    return 48;
                case ObjectMembership:
                    return 51;
                case DPUserAccountDeactivation:
                    return 52;
                case DPUserAccountRelocation:
                    return 53;
                case DPGroupMembershipRemoval:
                    return 54;
                case DPHomeFolder:
                    return 55;
                case DPExchangeMailbox:
                    return 56;
                case DPNotificationDistribution:
                    return 57;
                case DPUserAccountDeletion:
                    return 64;
                case DPReportDistribution:
                    return 65;
                case Deprovisioning:
                    return 66;
                case MailboxStoreSelection:
                    return 68;
                case EmailAliasGeneration:
                    return 69;
                case UserLogonName:
                    return 70;
                case InitProfilePath:
                    return 71;
                case HomeFolderRestriction:
                    return 80;
                case AllowSubtreeDeletion:
                    return 81;
                case UndoDeprovisioning:
                    return 82;
                // The two large IDs come last here and in the reverse order in the other switch.
                // Because each case matches one exact value, their order does not change any
                // result.
                case ChangeFilterTemporaryPolicy:
                    return 524289;
                case CreateMailbox:
                    return 524288;
            }
            // This is reached for any name without a case: every (does not exist) constant, an
            // empty string, or null. GetNameFromLegacyID(0) returns an empty string, so a failed
            // lookup stays failed when converted back.
            return 0;
        }

        // Returns the name for the policy with specified legacy ID,
        // or empty string if the ID is unknown.
        public static string GetNameFromLegacyID(int id)
        {
            // The ID is matched by exact value. Gap IDs such as 4, 27 or 67, zero, negative
            // numbers and anything above 524289 miss every case.
            switch (id)
            {
                // Each case returns the constant rather than a separate literal, so the returned
                // string is exactly the one GetLegacyIDFromName matches. For example, 41 returns
                // AccessTemplate, which maps back to 41.
                case 3:
                    return Script;
                case 5:
                    return HomeDirShare;
                case 16:
                    return ValidateScript;
                case 17:
                    return ValidateManagedDomain;
                case 18:
                    return UniqueName;
                case 19:
                    return PrintQueueCreation;
                case 20:
                    return ValidateMailAddress;
                case 21:
                    return ExchangeAttributes;
                case 22:
                    return DynamicGroups;
                case 23:
                    return GroupTypeRestrictions;
                case 24:
                    return DefaultGenerationRules;
                case 25:
                    return ControlRights;
                case 26:
                    return SchemaLimitations;
                case 30:
                    return Schedule;
                case 31:
                    return MoveTargets;
                case 32:
                    return SchemaCache;
                case 33:
                    return FillControlObjectDN;
                case 35:
                    return PropertyGenerationAndValidation;
                case 36:
                    return DeleteLinksControl;
                case 37:
                    return LicenseUpdate;
                case 38:
                    return QueryBasedDistributionLists;
                case 40:
                    return CheckPolicyCompliance;
                case 41:
                    return AccessTemplate;
                case 48:
                    return ChangeHistoryLogFilter;
                case 51:
                    return ObjectMembership;
                case 52:
                    return DPUserAccountDeactivation;
                case 53:
                    return DPUserAccountRelocation;
                case 54:
                    return DPGroupMembershipRemoval;
                case 55:
                    return DPHomeFolder;
                case 56:
                    return DPExchangeMailbox;
                case 57:
                    return DPNotificationDistribution;
                case 64:
                    return DPUserAccountDeletion;
                case 65:
                    return DPReportDistribution;
                case 66:
                    return Deprovisioning;
                case 68:
                    return MailboxStoreSelection;
                case 69:
                    return EmailAliasGeneration;
                case 70:
                    return UserLogonName;
                case 71:
                    return InitProfilePath;
                case 80:
                    return HomeFolderRestriction;
                case 81:
                    return AllowSubtreeDeletion;
                case 82:
                    return UndoDeprovisioning;
                case 524288:
                    return CreateMailbox;
                case 524289:
                    return ChangeFilterTemporaryPolicy;
            }
            // An unknown ID yields an empty string, never null. No constant in this class is
            // empty, so an empty result always means the ID had no case.
            return string.Empty;
        }
    }
}
