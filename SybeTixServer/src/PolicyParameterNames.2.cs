/*
 * Holds the string names of policy parameters and two switch-based lookups that convert those
 * names to and from integer legacy IDs. The scheme matches the one in PolicyNames, but the
 * numbering is separate. GetLegacyIDFromName returns 0 for a name with no case, and
 * GetNameFromLegacyID returns String.Empty for an ID with no case. Every constant declared here
 * has an ID between 1 and 224, and each pair appears in both switches with the same number, so any
 * declared name comes back unchanged from a name to ID to name round trip. Nothing is stored, so
 * the two methods can be called in any order.
 */
using System;

namespace SybeTixServer {

	/// <summary>
	/// The fields are const, so their text is copied into any assembly that uses them when that
	/// assembly is compiled; renaming a value here changes those callers only after they are
	/// rebuilt. The IDs also form a separate numbering from PolicyNames: 16 is DirAccess here but
	/// ValidateScript there.
	/// </summary>
	public static class PolicyParameterNames {
		/// <summary>
		/// Declaration order has no bearing on the IDs; each number is set only by its case in the
		/// two switches below.
		/// </summary>
		public const string ErrorMsg = "ErrorMsg";
		public const string Filter = "Filter";
		public const string Module = "Module";
		public const string Events = "Events";
		public const string ExchangeServer = "ExchangeServer";
		public const string ExchangeMailboxStore = "ExchangeMailboxStore";
		public const string HomeDirPath = "HomeDirPath";
		public const string RenameDir = "RenameDir";
		public const string DeleteDir = "DeleteDir";
		public const string CreateHomeDir = "CreateHomeDir";
		public const string InheritRights = "InheritRights";
		public const string SetOwner = "SetOwner";
		public const string DirAccess = "DirAccess";
		public const string CreateShare = "CreateShare";
		public const string SharePrefix = "SharePrefix";
		public const string ShareSuffix = "ShareSuffix";
		public const string UsersLimit = "UsersLimit";
		public const string ShareComment = "ShareComment";
		public const string MapDriveLetter = "MapDriveLetter";
		/// <summary>
		/// Jumps from 22 to 31 here: IDs 23 through 30, and also 3, 5 and 8 earlier, belong to no
		/// parameter, so GetNameFromLegacyID returns String.Empty for them.
		/// </summary>
		public const string ExchangeAliasGeneration = "ExchangeAliasGeneration";
		public const string Attribute = "Attribute";
		public const string Sign = "Sign";
		public const string RequiredProperty = "RequiredProperty";
		public const string ApplyOnto = "ApplyOnto";
		public const string Description = "Description";
		public const string GenerationRule = "GenerationRule";
		/// <summary>
		/// Inside this class the simple name Guid resolves to this string constant, not to
		/// System.Guid, because a member of the class is found before a type imported by a using
		/// directive; code here that needs the struct has to write System.Guid.
		/// </summary>
		public const string Guid = "Guid";
		public const string Period = "Period";
		public const string DGMaximumNumberMembers = "DGMaximumNumberMembers";
		public const string DGNestedCreatedLimit = "DGNestedCreatedLimit";
		public const string DGOnDirSync = "DGOnDirSync";
		public const string SkipValidation = "SkipValidation";
		public const string DisplayNote = "DisplayNote";
		public const string PolicyListenDirSync = "PolicyListenDirSync";
		public const string DGNotes = "DGNotes";
		public const string DGSetNoteField = "DGSetNoteField";
		public const string DGIncludeOnlyMailEnabled = "DGIncludeOnlyMailEnabled";
		public const string SyncPostProcessing = "SyncPostProcessing";
		public const string ModifyRuleDescription = "ModifyRuleDescription";
		public const string ExchangeObjectGuid = "ExchangeObjectGuid";
		public const string CaseIgnore = "CaseIgnore";
		public const string PolicyMarker = "PolicyMarker";
		public const string DoNotGenerateDefaultValue = "DoNotGenerateDefaultValue";
		/// <summary>
		/// The same text is a policy name in PolicyNames; as a parameter it maps to 78, while
		/// PolicyNames maps it to 48.
		/// </summary>
		public const string ChangeHistoryLogFilter = "ChangeHistoryLogFilter";
		public const string GroupGuids = "GroupGuids";
		public const string ObjectMembershipBehavior = "ObjectMembershipBehavior";
		public const string Condition = "Condition";
		public const string ThrowException = "ThrowException";
		
		/// <summary>
		/// This group starts at 101, so the numbers 87 through 100 are unused; within the group the
		/// IDs skip 105, 113 to 120, 125 to 130 and 133, and each of those returns String.Empty.
		/// </summary>
		public const string DisableUserAccount = "DisableUserAccount";
		public const string RandomPassword = "RandomPassword";
		public const string RandomUserPrincipalName = "RandomUserPrincipalName";
		public const string RandomSAMAccountName = "RandomSAMAccountName";
		public const string AttributesForValuesSetting = "AttributesForValuesSetting";
		public const string RenameUserTo = "RenameUserTo";
		public const string ChangeGroupTypeToDistribution = "ChangeGroupTypeToDistribution";
		public const string RemoveAllMembers = "RemoveAllMembers";
		public const string DoNotRemoveMembers = "DoNotRemoveMembers";
		public const string NewContainerDN = "NewContainerDN";
		public const string DoNotMoveUserAccount = "DoNotMoveUserAccount";
		public const string RemoveFromAllSecurityGroups = "RemoveFromAllSecurityGroups";
		public const string DoNotRemoveFromSecurityGroups = "DoNotRemoveFromSecurityGroups";
		public const string RemoveFromAllDistributedGroups = "RemoveFromAllDistributedGroups";
		public const string DoNotRemoveFromDistributedGroups = "DoNotRemoveFromDistributedGroups";
		public const string DenyUserAccessToHomeFolder = "DenyUserAccessToHomeFolder";
		public const string GrantManagerAccessToHomeFolder = "GrantManagerAccessToHomeFolder";
		public const string GrantOthersAccessToHomeFolder = "GrantOthersAccessToHomeFolder";
		public const string SetHomeFolderOwner = "SetHomeFolderOwner";
		public const string HideRecipientFromGAL = "HideRecipientFromGAL";
		public const string DisableAlternateDelivery = "DisableAlternateDelivery";
		public const string ForwardEmailToManager = "ForwardEmailToManager";
		public const string GrantMailAccessToManager = "GrantMailAccessToManager";
		public const string LeaveCopiesInMailbox = "LeaveCopiesInMailbox";
		public const string GrantMailAccessToOthers = "GrantMailAccessToOthers";
		public const string PreventNDR = "PreventNDR";
		public const string AccountRecyclingTime = "AccountRecyclingTime";
		public const string MailRecipients = "MailRecipients";
		public const string MailSubject = "MailSubject";
		public const string MailConfiguration = "MailConfiguration";
		public const string MailBody = "MailBody";
		public const string ReportOnlyWithErrors = "ReportOnlyWithErrors";
		public const string AliasGenerationCustomRule = "AliasGenerationCustomRule";
		/// <summary>
		/// Shares its text with PolicyNames.MailboxStoreSelection, but the IDs differ: 182 here and
		/// 68 there.
		/// </summary>
		public const string MailboxStoreSelection = "MailboxStoreSelection";
		public const string DisableAliasGeneration = "DisableAliasGeneration";
		public const string DisableMailboxStoreSelection = "DisableMailboxStoreSelection";
		public const string AliasUseIncrementCounter = "AliasUseIncrementCounter";
		public const string ActivateMailboxStoreSelectionRule = "ActivateMailboxStoreSelectionRule";
		public const string EnterType = "EnterType";
		public const string GenerationRulesList = "GenerationRulesList";
		public const string AttributeValueMaximumLength = "AttributeValueMaximumLength";
		public const string UniquenessScope = "UniquenessScope";
		public const string AliasEnterType = "AliasEnterType";
		public const string AliasUniquenessScope = "AliasUniquenessScope";
		public const string UPNPrefixSameAsLogonName = "UPNPrefixSameAsLogonName";
		public const string CharTransformationType = "CharTransformationType";
		public const string ManualEditDescriptionAndError = "ManualEditDescriptionAndError";

		public const string DGMaxErrorMessagesCount = "DGMaxErrorMessagesCount";
		public const string DGMaxUpdateValuesCountPerIter = "DGMaxUpdateValuesCountPerIter";
		public const string DGIsNestingAllowed = "DGIsNestingAllowed";
		
		/// <summary>
		/// Declared before ProhibitedSymbols yet mapped to 210, after ProhibitedSymbols (207),
		/// AllowedHomeFolderShares (208) and RestrictManualInput (209), which again shows that only
		/// the switch cases decide the numbers.
		/// </summary>
		public const string PreProcessBeforeApproval = "PreProcessBeforeApproval";
		public const string ProhibitedSymbols = "ProhibitedSymbols";
		public const string AllowedHomeFolderShares = "AllowedHomeFolderShares";
		public const string RestrictManualInput = "RestrictManualInput";
        public const string ObjectClassFilter = "ObjectClassFilter";

        public const string SkipHomeFolderCreation = "SkipHomeFolderCreation";

        /// <summary>
        /// These six undo parameters take the consecutive IDs 213 through 218, in the order they
        /// are declared.
        /// </summary>
        public const string UndoUserAccountDeprovisioning = "UndoUserAccountDeprovisioning";
        public const string UndoUserAccountRelocation = "UndoUserAccountRelocation";
        public const string UndoGroupMembershipRemoval = "UndoGroupMembershipRemoval";
        public const string UndoHomeFolderDeprovisioning = "UndoHomeFolderDeprovisioning";
        public const string UndoExchangeMailboxDeprovisioning = "UndoExchangeMailboxDeprovisioning";
        public const string UndoUserAccountDeletion = "UndoUserAccountDeletion";
		
		public const string PromptToResetPassword = "PromptToResetPassword";
        public const string DoNotCreateByDefault = "DoNotCreateByDefault";
        public const string DoNotForceByDefault = "DoNotForceByDefault";

		/// <summary>
		/// PolicyTypeID and the two function names after it hold the highest IDs, 222 to 224; a new
		/// parameter needs an unused number added to both switches.
		/// </summary>
		public const string PolicyTypeID = "PolicyTypeID";

		public const string FunctionToDeclareParameters = "FunctionToDeclareParameters";
		public const string FunctionToRun = "FunctionToRun";

		/// <summary>
		/// Uses exact, case-sensitive string equality: "Filter" gives 2, but "filter" gives 0. No
		/// parameter maps to 0, so 0 is an unambiguous "no ID" result.
		/// </summary>
		public static int GetLegacyIDFromName( string name )
		{
			// If name is null, the C# switch matches no case and goes to default, so the method
			// returns 0 rather than throwing.
			switch (name)
			{
				case ErrorMsg:
					return 1;
				case Filter:
					return 2;
				case Module:
					return 4;
				case Events:
					return 6;
				case ExchangeServer:
					return 7;
				case ExchangeMailboxStore:
					return 9;
				case HomeDirPath:
					return 10;
				case RenameDir:
					return 11;
				case DeleteDir:
					return 12;
				case CreateHomeDir:
					return 13;
				case InheritRights:
					return 14;
				case SetOwner:
					return 15;
				case DirAccess:
					return 16;
				case CreateShare:
					return 17;
				case SharePrefix:
					return 18;
				case ShareSuffix:
					return 19;
				case UsersLimit:
					return 20;
				case ShareComment:
					return 21;
				case MapDriveLetter:
					return 22;
				case ExchangeAliasGeneration:
					// 31 follows 22 directly in this list; the unused numbers between them never
					// appear as results.
					return 31;
				case Attribute:
					return 40;
				case Sign:
					return 41;
				case RequiredProperty:
					return 43;
				case ApplyOnto:
					return 50;
				case Description:
					return 57;
				case GenerationRule:
					return 58;
				case Guid:
					return 59;
				case Period:
					return 62;
				case DGMaximumNumberMembers:
					return 63;
				case DGNestedCreatedLimit:
					return 64;
				case DGOnDirSync:
					return 65;
				case SkipValidation:
					return 66;
				case DisplayNote:
					return 67;
				case PolicyListenDirSync:
					return 68;
				case DGNotes:
					return 69;
				case DGSetNoteField:
					return 70;
				case DGIncludeOnlyMailEnabled:
					return 71;
				case SyncPostProcessing:
					return 72;
				case ModifyRuleDescription:
					return 73;
				case ExchangeObjectGuid:
					return 74;
				case CaseIgnore:
					return 75;
				case PolicyMarker:
					return 76;
				case DoNotGenerateDefaultValue:
					return 77;
				case ChangeHistoryLogFilter:
					return 78;
				case GroupGuids:
					return 83;
				case ObjectMembershipBehavior:
					return 84;
				case Condition:
					return 85;
				case ThrowException:
					// This ends the first group; the next case jumps to 101.
					return 86;
				
				case DisableUserAccount:
					return 101;
				case RandomPassword:
					return 102;
				case RandomUserPrincipalName:
					return 103;
				case RandomSAMAccountName:
					return 104;
				case AttributesForValuesSetting:
					return 106;
				case RenameUserTo:
					return 107;
				case ChangeGroupTypeToDistribution:
					return 108;
				case RemoveAllMembers:
					return 109;
				case DoNotRemoveMembers:
					return 110;
				case NewContainerDN:
					return 111;
				case DoNotMoveUserAccount:
					return 112;
				case RemoveFromAllSecurityGroups:
					return 121;
				case DoNotRemoveFromSecurityGroups:
					return 122;
				case RemoveFromAllDistributedGroups:
					return 123;
				case DoNotRemoveFromDistributedGroups:
					return 124;
				case DenyUserAccessToHomeFolder:
					return 131;
				case GrantManagerAccessToHomeFolder:
					return 132;
				case GrantOthersAccessToHomeFolder:
					// GrantOthersAccessToHomeFolder gets 134, not 133; GetNameFromLegacyID(133)
					// therefore returns String.Empty.
					return 134;
				case SetHomeFolderOwner:
					return 135;
				case HideRecipientFromGAL:
					return 141;
				case DisableAlternateDelivery:
					return 142;
				case ForwardEmailToManager:
					return 143;
				case GrantMailAccessToManager:
					return 144;
				case LeaveCopiesInMailbox:
					return 145;
				case GrantMailAccessToOthers:
					return 146;
				case PreventNDR:
					return 147;
				case AccountRecyclingTime:
					return 151;
				case MailRecipients:
					return 161;
				case MailSubject:
					return 162;
				case MailConfiguration:
					return 163;
				case MailBody:
					return 164;
				case ReportOnlyWithErrors:
					return 171;
				case AliasGenerationCustomRule:
					return 181;
				case MailboxStoreSelection:
					return 182;
				case DisableAliasGeneration:
					return 191;
				case DisableMailboxStoreSelection:
					return 192;
				case AliasUseIncrementCounter:
					return 193;
				case ActivateMailboxStoreSelectionRule:
					return 194;
				case EnterType:
					return 195;
				case GenerationRulesList:
					return 196;
				case AttributeValueMaximumLength:
					return 197;
				case UniquenessScope:
					return 198;
				case AliasEnterType:
					return 199;
				case AliasUniquenessScope:
					return 200;
				case UPNPrefixSameAsLogonName:
					return 201;
				case CharTransformationType:
					return 202;
				case ManualEditDescriptionAndError:
					return 203;
				case DGMaxErrorMessagesCount:
					return 204;
				case DGMaxUpdateValuesCountPerIter:
					return 205;
				case DGIsNestingAllowed:
					return 206;
				case ProhibitedSymbols:
					return 207;
				case AllowedHomeFolderShares:
					return 208;
				case RestrictManualInput:
					return 209;
				case PreProcessBeforeApproval:
					return 210;
                case ObjectClassFilter:
                    return 211;
                case SkipHomeFolderCreation:
                    // SkipHomeFolderCreation is 212 and, like every pair, must keep the same
                    // number in GetNameFromLegacyID or an ID will no longer lead back to its name.
                    return 212;
                case UndoUserAccountDeprovisioning:
                    return 213;
                case UndoUserAccountRelocation:
                    return 214;
                case UndoGroupMembershipRemoval:
                    return 215;
                case UndoHomeFolderDeprovisioning:
                    return 216;
                case UndoExchangeMailboxDeprovisioning:
                    return 217;
                case UndoUserAccountDeletion:
                    return 218;
				case PromptToResetPassword:
					return 219;
                case DoNotCreateByDefault:
                    return 220;
                case DoNotForceByDefault:
                    return 221;
				case PolicyTypeID:
					return 222;
				case FunctionToDeclareParameters:
					return 223;
				case FunctionToRun:
					return 224;
				default:
					// Reached for null, for any string that is not exactly one of the constants
					// above, and for PolicyNames values such as "Script" that are not parameter
					// names.
					return 0;
			}
		}

		/// <summary>
		/// Returns the matching const field, so the result compares equal to, for example,
		/// PolicyParameterNames.Filter for ID 2; for 0, negative numbers, values above 224 and the
		/// gaps in the numbering it returns String.Empty.
		/// </summary>
		public static string GetNameFromLegacyID(int id)
		{
			// C# does not allow two identical case labels, so each ID maps to one name; together
			// with the unique names in GetLegacyIDFromName, this keeps the two switches exact
			// inverses.
			switch (id)
			{
				// Trace a round trip: GetLegacyIDFromName("ErrorMsg") gives 1, and 1 gives back
				// ErrorMsg here.
				case 1:
					return ErrorMsg;
				case 2:
					return Filter;
				case 4:
					return Module;
				case 6:
					return Events;
				case 7:
					return ExchangeServer;
				case 9:
					return ExchangeMailboxStore;
				case 10:
					return HomeDirPath;
				case 11:
					return RenameDir;
				case 12:
					return DeleteDir;
				case 13:

					return CreateHomeDir;
				case 14:
					return InheritRights;
				case 15:
					return SetOwner;
				case 16:
					return DirAccess;
				case 17:
					return CreateShare;
				case 18:
					return SharePrefix;
				case 19:
					return ShareSuffix;
				case 20:
					return UsersLimit;
				case 21:
					return ShareComment;
				case 22:
					return MapDriveLetter;
				case 31:
					return ExchangeAliasGeneration;
				case 40:
					return Attribute;
				case 41:
					return Sign;
				case 43:
					return RequiredProperty;
				case 50:
					return ApplyOnto;
				case 57:
					return Description;
				case 58:
					return GenerationRule;
				case 59:
					return Guid;
				case 62:
					return Period;
				case 63:
					return DGMaximumNumberMembers;
				case 64:
					return DGNestedCreatedLimit;
				case 65:
					return DGOnDirSync;
				case 66:
					return SkipValidation;
				case 67:
					return DisplayNote;
				case 68:
					return PolicyListenDirSync;
				case 69:
					return DGNotes;
				case 70:
					return DGSetNoteField;
				case 71:
					return DGIncludeOnlyMailEnabled;
				case 72:
					return SyncPostProcessing;
				case 73:
					return ModifyRuleDescription;
				case 74:
					return ExchangeObjectGuid;
				case 75:
					return CaseIgnore;
				case 76:
					return PolicyMarker;
				case 77:
					return DoNotGenerateDefaultValue;
				case 78:
					return ChangeHistoryLogFilter;
				case 83:
					return GroupGuids;
				case 84:
					return ObjectMembershipBehavior;
				case 85:
					return Condition;
				case 86:
					// ID 86 is the last of the first group; 87 through 100 fall to default.
					return ThrowException;
				
				case 101:
					return DisableUserAccount;
				case 102:
					return RandomPassword;
				case 103:
					return RandomUserPrincipalName;
				case 104:
					return RandomSAMAccountName;
				case 106:
					return AttributesForValuesSetting;
				case 107:
					return RenameUserTo;
				case 108:
					return ChangeGroupTypeToDistribution;
				case 109:
					return RemoveAllMembers;
				case 110:
					return DoNotRemoveMembers;
				case 111:
					return NewContainerDN;
				case 112:
					return DoNotMoveUserAccount;
				case 121:
					return RemoveFromAllSecurityGroups;
				case 122:
					return DoNotRemoveFromSecurityGroups;
				case 123:
					return RemoveFromAllDistributedGroups;
				case 124:
					return DoNotRemoveFromDistributedGroups;
				case 131:
					return DenyUserAccessToHomeFolder;
				case 132:
					return GrantManagerAccessToHomeFolder;
				// 133 has no case, so the home-folder access IDs read 131, 132, 134 and 135.
				case 134:
					return GrantOthersAccessToHomeFolder;
				case 135:
					return SetHomeFolderOwner;
				case 141:
					return HideRecipientFromGAL;
				case 142:
					return DisableAlternateDelivery;
				case 143:
					return ForwardEmailToManager;
				case 144:
					return GrantMailAccessToManager;
				case 145:
					return LeaveCopiesInMailbox;
				case 146:
					return GrantMailAccessToOthers;
				case 147:
					return PreventNDR;
				case 151:
					return AccountRecyclingTime;
				case 161:
					return MailRecipients;
				case 162:
					return MailSubject;
				case 163:
					return MailConfiguration;
				case 164:
					return MailBody;
				case 171:
					return ReportOnlyWithErrors;
				case 181:
					return AliasGenerationCustomRule;
				case 182:
					return MailboxStoreSelection;
				case 191:
					return DisableAliasGeneration;
				case 192:
					return DisableMailboxStoreSelection;
				case 193:
					return AliasUseIncrementCounter;
				case 194:
					return ActivateMailboxStoreSelectionRule;
				case 195:
					return EnterType;
				case 196:
					return GenerationRulesList;
				case 197:
					return AttributeValueMaximumLength;
				case 198:
					return UniquenessScope;
				case 199:
					return AliasEnterType;
				case 200:
					return AliasUniquenessScope;
				case 201:
					return UPNPrefixSameAsLogonName;
				case 202:
					return CharTransformationType;
				case 203:
					return ManualEditDescriptionAndError;
				case 204:
					return DGMaxErrorMessagesCount;
				case 205:
					return DGMaxUpdateValuesCountPerIter;
				case 206:
					return DGIsNestingAllowed;
				case 207:
					return ProhibitedSymbols;
				case 208:
					return AllowedHomeFolderShares;
				case 209:
					return RestrictManualInput;
				case 210:
					// PreProcessBeforeApproval returns for 210 even though it is declared before
					// the parameters with 207 to 209.
					return PreProcessBeforeApproval;
                case 211:
                    return ObjectClassFilter;
                case 212:
                    return SkipHomeFolderCreation;
                case 213:
                    return UndoUserAccountDeprovisioning;
                case 214:
                    return UndoUserAccountRelocation;
                case 215:
                    return UndoGroupMembershipRemoval;
                case 216:
                    return UndoHomeFolderDeprovisioning;
                case 217:
                    return UndoExchangeMailboxDeprovisioning;
                case 218:
                    return UndoUserAccountDeletion;
				case 219:
					return PromptToResetPassword;
                case 220:
                    return DoNotCreateByDefault;
                case 221:
                    return DoNotForceByDefault;
				case 222:
					return PolicyTypeID;
				case 223:
					return FunctionToDeclareParameters;
				case 224:
					// 224 is the highest ID handled; anything larger returns String.Empty.
					return FunctionToRun;
                default:
					// Returns String.Empty rather than null, so callers detect an unknown ID by
					// testing for an empty string.
					return String.Empty;
			}
		}
	}
}
