/*
 * Holds the string names of policy kinds and two static switches that convert a subset of those
 * names to and from integer legacy IDs. GetLegacyIDFromName matches a name and returns its ID, or
 * 0 when no case matches; GetNameFromLegacyID does the reverse and returns string.Empty for an
 * unknown ID. Every name/ID pair appears in both switches with the same number, so a mapped name
 * comes back unchanged from a name to ID to name round trip. Many names, most of them in the later
 * blocks, have no ID at all and only take the fallback paths. Nothing is stored between calls, so
 * the two methods can be called in any order.
 */
namespace SybeTixServer {
	/// <summary>
	/// Every field is const, so callers can use these names as case labels in their own switch
	/// statements; the compiler copies const values into the calling assemblies, so changing a
	/// string here takes effect there only after those assemblies are rebuilt.
	/// </summary>
	public static class PolicyNames {
		/// <summary>
		/// The same text also names a parameter in PolicyParameterNames, where it maps to 78
		/// instead of the 48 it gets here, so the class that is asked decides the number.
		/// </summary>
		public const string ChangeHistoryLogFilter = "ChangeHistoryLogFilter";
		public const string CreateMailbox = "CreateMailbox";
		public const string DPUserAccountDeactivation = "DPUserAccountDeactivation";
		public const string DPGroupMembershipRemoval = "DPGroupMembershipRemoval";
		public const string DPUserAccountRelocation = "DPUserAccountRelocation";
		public const string DPExchangeMailbox = "DPExchangeMailbox";
		public const string DPHomeFolder = "DPHomeFolder";
		public const string DPUserAccountDeletion = "DPUserAccountDeletion";
		public const string DPNotificationDistribution = "DPNotificationDistribution";
		public const string DPReportDistribution = "DPReportDistribution";
		public const string DynamicGroups = "DynamicGroups";
		public const string EmailAliasGeneration = "EmailAliasGeneration";
		public const string HomeDirShare = "HomeDirShare";
		public const string HomeFolderRestriction = "HomeFolderRestriction";
		/// <summary>
		/// This string too is shared with PolicyParameterNames: it gives 68 from this class and 182
		/// from that one.
		/// </summary>
		public const string MailboxStoreSelection = "MailboxStoreSelection";
		public const string ObjectMembership = "ObjectMembership";
		public const string PropertyGenerationAndValidation = "PropertyGenerationAndValidation";
		public const string Script = "Script";
		public const string UserLogonName = "UserLogonName";
		
		/// <summary>
		/// In this first block every name except GroupUndoDeprovisioning has a legacy ID;
		/// CustomPolicy, for example, maps to 83 and back.
		/// </summary>
		public const string CustomPolicy = "CustomPolicy";

		public const string GroupDeprovisioning = "GroupDeprovisioning";
		public const string MoveDeprovisionedGroup = "MoveDeprovisionedGroup";
		public const string DeleteDeprovisionedGroup = "DeleteDeprovisionedGroup";

		public const string UserUndoDeprovisioning = "UserUndoDeprovisioning";
		/// <summary>
		/// GroupUndoDeprovisioning has no case in either switch, so GetLegacyIDFromName returns 0
		/// for it, while UserUndoDeprovisioning above maps to 82.
		/// </summary>
		public const string GroupUndoDeprovisioning = "GroupUndoDeprovisioning";
		
		public const string AccessTemplate = "AccessTemplate";
		public const string AteLinks = "AteLinks";
		public const string ApeLinks = "ApeLinks";
		public const string CheckPolicyCompliance = "CheckPolicyCompliance";
		public const string ControlRights = "ControlRights";
		public const string DefaultGenerationRules = "DefaultGenerationRules";
		public const string DeleteLinksControl = "DeleteLinksControl";
		public const string Deprovisioning = "Deprovisioning";
		/// <summary>
		/// This holds "DomainCredentials", the same text as DomainCredentials further down, so no
		/// string comparison can tell the two constants apart; a switch may list that value in only
		/// one case label, and neither switch lists it now.
		/// </summary>
		public const string DomainAccountCredentials = "DomainCredentials";
		public const string DrpPeriod = "DrpPeriod";
		public const string DSHeuristics = "DSHeuristics";
		public const string ExchangeAttributes = "ExchangeAttributes";
		public const string GroupTypeRestrictions = "GroupTypeRestrictions";
		public const string InitProfilePath = "InitProfilePath";
		public const string LicenseUpdate = "LicenseUpdate";
		public const string MixedDomain = "MixedDomain";
		public const string MoveTargets = "MoveTargets";
		public const string PrintQueueCreation = "PrintQueueCreation";
		public const string QueryBasedDistributionLists = "QueryBasedDistributionLists";
		public const string ReplicationRole = "ReplicationRole";
		public const string Schedule = "Schedule";
		public const string SchemaCache = "SchemaCache";
		public const string SchemaLimitations = "SchemaLimitations";
		public const string ScpChanges = "ScpChanges";
		public const string SelectDc = "SelectDc";
		public const string SslOptions = "SslOptions";
		public const string ValidateMailAddress = "ValidateMailAddress";
		public const string ValidateManagedDomain = "ValidateManagedDomain";
		public const string ValidateScript = "ValidateScript";
		public const string UniqueName = "UniqueName";
		public const string AccessCheck = "AccessCheck";

		/// <summary>
		/// In this block only ChangeFilterTemporaryPolicy (524289) and AllowSubtreeDeletion (81)
		/// have legacy IDs; for every other name here GetLegacyIDFromName falls through to 0.
		/// </summary>
		public const string AccessTemplateCacheUpdate = "AccessTemplateCacheUpdate";
		public const string AccessTemplateLinkCacheUpdate = "AccessTemplateLinkCacheUpdate";
		public const string ActiveDirectoryNodeSearch = "ActiveDirectoryNodeSearch";
		public const string AddEffectivePolicyObjects = "AddEffectivePolicyObjects";
		public const string AddLookupData = "AddLookupData";
		public const string AddManagedDomain = "AddManagedDomain";
		public const string AddPolicyInheritanceLevels = "AddPolicyInheritanceLevels";
		public const string AddPolicyList = "AddPolicyList";
		public const string AllowSubtreeDeletion = "AllowSubtreeDeletion";
		public const string ApprovalTaskConfigurationCacheUpdate = "ApprovalTaskConfigurationCacheUpdate";
		public const string AttributeHandler = "AttributeHandler";
		public const string AttributeScopeQuerySearch = "AttributeScopeQuerySearch";
		public const string CachedLookup = "CachedLookup";
		public const string ChangeFilterTemporaryPolicy = "ChangeFilterTemporaryPolicy";
		public const string CheckCredentialForSubscCleanup = "CheckCredentialForSubscCleanup";
		public const string DNLookup = "DNLookup";
		public const string DatabaseGuidLookup = "DatabaseGuidLookup";
		public const string DomainCacheConfig = "DomainCacheConfig";
		public const string DomainCredentials = "DomainCredentials";
		public const string DomainGuidLookup = "DomainGuidLookup";
		public const string DomainAccountNameLookup = "DomainAccountNameLookup";
		public const string DomainSidLookup = "DomainSidLookup";
		public const string EventReportPeriod = "EventReportPeriod";
		public const string GetEffectivePolicyFormatResults = "GetEffectivePolicyFormatResults";
		public const string GlobalInitialization = "GlobalInitialization";
		public const string GroupFamily = "GroupFamily";
		public const string GroupPolicyNodesFiltering = "GroupPolicyNodesFiltering";
		public const string LaunchDeprovisioning = "LaunchDeprovisioning";
		public const string LoadNewLocale = "LoadNewLocale";
		public const string LsaReverseLookup = "LsaReverseLookup";
		public const string LsaSidLookup = "LsaSidLookup";
		public const string LsaSidLookupByTrustedDomains = "LsaSidLookupByTrustedDomains";
		public const string ManagedUnitCacheUpdate = "ManagedUnitCacheUpdate";
		public const string ManagedUnitCondListCleanup = "ManagedUnitCondListCleanup";
		public const string ManagedUnitSearch = "ManagedUnitSearch";
		public const string MarkSearchResult = "MarkSearchResult";
		public const string ParentManagedUnitCacheUpdate = "ParentManagedUnitCacheUpdate";
		public const string PolicyObjectCacheUpdate = "PolicyObjectCacheUpdate";
		public const string PolicyObjectLinkCacheUpdate = "PolicyObjectLinkCacheUpdate";
		public const string PolicyTypesPolicy = "PolicyTypesPolicy";
		public const string PrepareNativeRequest = "PrepareNativeRequest";
		public const string PrepareRequest = "PrepareRequest";
		public const string ProcessPolicyObjectLinks = "ProcessPolicyObjectLinks";
		public const string ProtocolSettings = "ProtocolSettings";
		public const string ReplPartner = "ReplPartner";
		public const string SearchResultPostGet = "SearchResultPostGet";
		public const string SetDeprovisionStatus = "SetDeprovisionStatus";
		public const string RequestRestrictions = "RequestRestrictions";
		public const string UserPrincipalName = "UserPrincipalName";
		public const string ValidateAdamInstance = "ValidateAdamInstance";
		public const string ValidateRequestDN = "ValidateRequestDN";
		public const string WellKnownSidAndNameLookup = "WellKnownSidAndNameLookup";
		public const string WorkflowExecution = "WorkflowExecution";

		/// <summary>
		/// Matching uses exact, case-sensitive string equality, so "Script" returns 3 while
		/// "script" or " Script" returns 0. No name maps to 0, so a result of 0 always means the
		/// name has no legacy ID.
		/// </summary>
		public static int GetLegacyIDFromName(string name)
		{
			// A null name does not throw here: a C# switch on a null string matches no case and
			// goes to default, which returns 0.
			switch (name)
			{
				case ControlRights:
					return 25;
				case CreateMailbox:
					// Any new pair has to be added both here and in GetNameFromLegacyID with the
					// same number, or the round trip breaks; for example, CreateMailbox gives
					// 524288 here and 524288 gives CreateMailbox back there.
					return 524288;
				case DynamicGroups:
					return 22;
				case DPUserAccountDeactivation:
					return 52;
				case DPGroupMembershipRemoval:
					return 54;
				case DPUserAccountRelocation:
					return 53;
				case DPExchangeMailbox:
					return 56;
				case DPHomeFolder:
					return 55;
				case DPUserAccountDeletion:
					return 64;
				case DPNotificationDistribution:
					return 57;
				case DPReportDistribution:
					return 65;
				case Deprovisioning:
					return 66;
				case EmailAliasGeneration:
					return 69;
				case GroupTypeRestrictions:
					return 23;
				case HomeDirShare:
					return 5;
				case HomeFolderRestriction:
					return 80;
				case QueryBasedDistributionLists:
					return 38;
				case MailboxStoreSelection:
					return 68;
				case ObjectMembership:
					return 51;
				case PropertyGenerationAndValidation:
					return 35;
				case PrintQueueCreation:
					return 19;
				case Schedule:
					return 30;
				case Script:
					return 3;
				case UserLogonName:
					return 70;
				case CustomPolicy:
					return 83;
				case GroupDeprovisioning:
					return 43;
				case MoveDeprovisionedGroup:
					return 44;
				case DeleteDeprovisionedGroup:
					return 45;
				case UserUndoDeprovisioning:
					return 82;

				// The blank lines only group cases for reading; a switch chooses by value, so the
				// order of cases has no effect on the result.
				case AccessTemplate:
					return 41;
				case ChangeFilterTemporaryPolicy:
					return 524289;
				case ChangeHistoryLogFilter:
					return 48;
				case CheckPolicyCompliance:
					return 40;
				case DefaultGenerationRules:
					return 24;
				case AllowSubtreeDeletion:
					return 81;
				case UniqueName:
					return 18;
				case MoveTargets:
					return 31;
				case SchemaCache:
					return 32;
				case SchemaLimitations:
					return 26;
				case ValidateScript:
					return 16;
				case ValidateManagedDomain:
					return 17;
				case DeleteLinksControl:
					return 36;
				case InitProfilePath:
					return 71;
					
				case LicenseUpdate:
					return 37;
				case ValidateMailAddress:
					return 20;
				case ExchangeAttributes:
					return 21;
				// Reached for null, an unknown name, and every declared name that has no case
				// above.
				default:
					return 0;
			}
		}

		/// <summary>
		/// Returns the const field itself, so the result compares equal to, for example,
		/// PolicyNames.Script for ID 3; an ID with no case, such as 0, 4 or any negative number,
		/// yields string.Empty.
		/// </summary>
		public static string GetNameFromLegacyID(int id)
		{
			// C# rejects duplicate case labels, so each ID can name only one policy here; keeping
			// each name unique in the other switch is what makes the two lookups exact inverses.
			switch (id)
			{
				case 25:
					return ControlRights;
				case 524288:
					return CreateMailbox;
				case 22:
					return DynamicGroups;
				case 52:
					return DPUserAccountDeactivation;
				case 54:
					return DPGroupMembershipRemoval;
				case 53:
					return DPUserAccountRelocation;
				case 56:
					return DPExchangeMailbox;
				case 55:
					return DPHomeFolder;
				case 64:
					return DPUserAccountDeletion;
				case 57:
					return DPNotificationDistribution;
				case 65:
					return DPReportDistribution;
				case 66:
					return Deprovisioning;
				case 69:
					return EmailAliasGeneration;
				case 23:
					return GroupTypeRestrictions;
				case 5:
					return HomeDirShare;
				case 80:
					return HomeFolderRestriction;
				case 38:
					return QueryBasedDistributionLists;
				case 68:
					return MailboxStoreSelection;
				case 51:
					return ObjectMembership;
				case 35:
					return PropertyGenerationAndValidation;
				case 19:
					return PrintQueueCreation;
				case 30:
					return Schedule;
				case 3:
					return Script;
				case 70:
					return UserLogonName;
				case 83:
					return CustomPolicy;
				case 43:
					return GroupDeprovisioning;
				case 44:
					return MoveDeprovisionedGroup;
				case 45:
					return DeleteDeprovisionedGroup;
				case 82:
					return UserUndoDeprovisioning;

				case 41:
					return AccessTemplate;
				case 524289:
					return ChangeFilterTemporaryPolicy;
				case 48:
					return ChangeHistoryLogFilter;
				case 40:
					return CheckPolicyCompliance;
				case 24:
					return DefaultGenerationRules;
				case 81:
					return AllowSubtreeDeletion;
				case 18:
					return UniqueName;
				case 31:
					return MoveTargets;
				case 32:
					return SchemaCache;
				case 26:
					return SchemaLimitations;
				// Here 17 is listed before 16, the reverse of the order used for ValidateScript
				// and ValidateManagedDomain in GetLegacyIDFromName; this has no effect because the
				// cases are matched by value.
				case 17:
					return ValidateManagedDomain;
				case 16:
					return ValidateScript;
				case 36:
					return DeleteLinksControl;
				case 71:
					return InitProfilePath;
					
				case 37:
					return LicenseUpdate;
				case 20:
					return ValidateMailAddress;
				case 21:
					return ExchangeAttributes;
				default:
					// A miss yields an empty string rather than null, so callers can use the
					// result without a null check but must test for empty to detect an unknown ID.
					return string.Empty;
			}
		}
	}
}
