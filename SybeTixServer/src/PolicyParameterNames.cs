/*
 * Holds string constants that name policy parameters, and converts between those names and numeric
 * legacy IDs with two switch tables that mirror each other. GetLegacyIDFromName turns a name into
 * its ID, or 0 when no case matches. GetNameFromLegacyID turns an ID back into the constant, or an
 * empty string. Every constant declared here has a case in both switches, so each one round-trips:
 * Filter gives 2, and 2 gives Filter. This ID space is separate from PolicyNames, so a number such
 * as 16 names different things in the two classes. The using directive supplies String.Empty for
 * the last method.
 */
using System;

namespace SybeTixServer
{
    /// <summary>
    /// Utility class for providing policy parameter names.
    /// </summary>
    public static class PolicyParameterNames
    {   // Each name contains the legacy id of the parameter in the comments 
        /// <summary>
        /// The trailing number on each constant equals the value both switches use for it. IDs
        /// start at 1 and leave gaps, such as 3, 5 and 8. A gap ID converts to an empty string, and
        /// no name converts to it.
        /// </summary>
        public const string ErrorMsg = "ErrorMsg"; // 1
        public const string Filter = "Filter"; //2
        /// <summary>
        /// Module takes 4. ID 3 between Filter (2) and Module is unused here, although PolicyNames
        /// maps 3 to Script.
        /// </summary>
        public const string Module = "Module"; //4
        public const string Events = "Events"; // 6
        public const string ExchangeServer = "ExchangeServer"; // 7
        /// <summary>
        /// ExchangeMailboxStore takes 9. ID 8 between ExchangeServer (7) and this constant has no
        /// name, so GetNameFromLegacyID(8) returns an empty string.
        /// </summary>
        public const string ExchangeMailboxStore = "ExchangeMailboxStore"; // 9
        /// <summary>
        /// HomeDirPath through MapDriveLetter take the consecutive IDs 10 to 22 with no holes.
        /// After that, nothing is assigned until ExchangeAliasGeneration at 31.
        /// </summary>
        public const string HomeDirPath = "HomeDirPath"; // 10
        public const string RenameDir = "RenameDir"; // 11
        public const string DeleteDir = "DeleteDir"; // 12
        public const string CreateHomeDir = "CreateHomeDir"; // 13
        public const string InheritRights = "InheritRights"; // 14
        public const string SetOwner = "SetOwner"; // 15
        /// <summary>
        /// DirAccess is 16 here, while PolicyNames maps 16 to ValidateScript. An ID alone never
        /// says which table it belongs to, so the caller must pick the right class.
        /// </summary>
        public const string DirAccess = "DirAccess"; // 16
        public const string CreateShare = "CreateShare"; // 17
        public const string SharePrefix = "SharePrefix"; // 18
        public const string ShareSuffix = "ShareSuffix"; // 19
        public const string UsersLimit = "UsersLimit"; // 20
        public const string ShareComment = "ShareComment"; // 21
        public const string MapDriveLetter = "MapDriveLetter"; // 22
        public const string ExchangeAliasGeneration = "ExchangeAliasGeneration"; // 31
        /// <summary>
        /// Inside this class the simple name Attribute resolves to this string constant, not to
        /// System.Attribute brought in by the using directive. A member hides a type of the same
        /// name during lookup, and the case Attribute label in the switch depends on that.
        /// </summary>
        public const string Attribute = "Attribute"; // 40
        public const string Sign = "Sign"; // 41
        /// <summary>
        /// RequiredProperty takes 43. ID 42 between Sign (41) and this constant is unassigned, as
        /// are 44 to 49 before ApplyOnto (50).
        /// </summary>
        public const string RequiredProperty = "RequiredProperty"; // 43 
        public const string ApplyOnto = "ApplyOnto"; // 50 
        public const string Description = "Description"; // 57
        public const string GenerationRule = "GenerationRule"; // 58
        /// <summary>
        /// This constant hides System.Guid inside the class. Within it, Guid means the string
        /// "Guid", which maps to 59, and the structure has to be written as System.Guid.
        /// </summary>
        public const string Guid = "Guid"; // 59
        public const string Period = "Period"; // 62
        /// <summary>
        /// The DG-prefixed constants are not contiguous. 63 to 65 come first, followed by 69 to 71
        /// and later 204 to 206, with other names in between.
        /// </summary>
        public const string DGMaximumNumberMembers = "DGMaximumNumberMembers"; // 63
        public const string DGNestedCreatedLimit = "DGNestedCreatedLimit"; // 64
        public const string DGOnDirSync = "DGOnDirSync"; // 65
        public const string SkipValidation = "SkipValidation"; // 66
        public const string DisplayNote = "DisplayNote"; // 67
        public const string PolicyListenDirSync = "PolicyListenDirSync"; // 68
        public const string DGNotes = "DGNotes"; // 69
        public const string DGSetNoteField = "DGSetNoteField"; // 70
        public const string DGIncludeOnlyMailEnabled = "DGIncludeOnlyMailEnabled"; // 71
        public const string SyncPostProcessing = "SyncPostProcessing"; // 72
        public const string ModifyRuleDescription = "ModifyRuleDescription"; // 73
        public const string ExchangeObjectGuid = "ExchangeObjectGuid"; // 74
        public const string CaseIgnore = "CaseIgnore"; // 75
        public const string PolicyMarker = "PolicyMarker"; // 76
        public const string DoNotGenerateDefaultValue = "DoNotGenerateDefaultValue"; // 77
        /// <summary>
        /// This string equals PolicyNames.ChangeHistoryLogFilter. Here it maps to 78, while
        /// PolicyNames maps it to 48.
        /// </summary>
        public const string ChangeHistoryLogFilter = "ChangeHistoryLogFilter"; // 78
        /// <summary>
        /// GroupGuids takes 83. IDs 79 to 82 between ChangeHistoryLogFilter (78) and this constant
        /// are unassigned, so they convert to an empty string.
        /// </summary>
        public const string GroupGuids = "GroupGuids"; // 83
        public const string ObjectMembershipBehavior = "ObjectMembershipBehavior"; // 84
        public const string Condition = "Condition"; // 85
        public const string ThrowException = "ThrowException"; // 86
        /// <summary>
        /// IDs jump from ThrowException (86) to DisableUserAccount (101). No name uses 87 through
        /// 100.
        /// </summary>
        public const string DisableUserAccount = "DisableUserAccount"; // 101
        public const string RandomPassword = "RandomPassword"; // 102
        public const string RandomUserPrincipalName = "RandomUserPrincipalName"; // 103
        public const string RandomSAMAccountName = "RandomSAMAccountName"; // 104
        /// <summary>
        /// AttributesForValuesSetting takes 106. ID 105 is skipped, as are 108 to 110 before
        /// NewContainerDN (111).
        /// </summary>
        public const string AttributesForValuesSetting = "AttributesForValuesSetting"; // 106
        public const string RenameUserTo = "RenameUserTo"; // 107
        public const string NewContainerDN = "NewContainerDN"; // 111
        public const string DoNotMoveUserAccount = "DoNotMoveUserAccount"; // 112
        public const string RemoveFromAllSecurityGroups = "RemoveFromAllSecurityGroups"; // 121
        public const string DoNotRemoveFromSecurityGroups = "DoNotRemoveFromSecurityGroups"; // 122
        public const string RemoveFromAllDistributedGroups = "RemoveFromAllDistributedGroups"; // 123
        public const string DoNotRemoveFromDistributedGroups = "DoNotRemoveFromDistributedGroups"; // 124
        public const string DenyUserAccessToHomeFolder = "DenyUserAccessToHomeFolder"; // 131
        public const string GrantManagerAccessToHomeFolder = "GrantManagerAccessToHomeFolder"; // 132
        /// <summary>
        /// GrantOthersAccessToHomeFolder takes 134, so 133 is unassigned between it and
        /// GrantManagerAccessToHomeFolder (132).
        /// </summary>
        public const string GrantOthersAccessToHomeFolder = "GrantOthersAccessToHomeFolder"; // 134
        public const string SetHomeFolderOwner = "SetHomeFolderOwner"; // 135
        public const string HideRecipientFromGAL = "HideRecipientFromGAL"; // 141
        public const string DisableAlternateDelivery = "DisableAlternateDelivery"; // 142
        public const string ForwardEmailToManager = "ForwardEmailToManager"; // 143
        public const string GrantMailAccessToManager = "GrantMailAccessToManager"; // 144
        public const string LeaveCopiesInMailbox = "LeaveCopiesInMailbox"; // 145
        public const string GrantMailAccessToOthers = "GrantMailAccessToOthers"; // 146
        public const string PreventNDR = "PreventNDR"; // 147
        public const string AccountRecyclingTime = "AccountRecyclingTime"; // 151
        public const string MailRecipients = "MailRecipients"; // 161
        public const string MailSubject = "MailSubject"; // 162
        public const string MailConfiguration = "MailConfiguration"; // 163
        public const string MailBody = "MailBody"; // 164
        public const string ReportOnlyWithErrors = "ReportOnlyWithErrors"; // 171
        public const string AliasGenerationCustomRule = "AliasGenerationCustomRule"; // 181
        /// <summary>
        /// This string equals PolicyNames.MailboxStoreSelection. Here it maps to 182, and in
        /// PolicyNames to 68.
        /// </summary>
        public const string MailboxStoreSelection = "MailboxStoreSelection"; // 182
        public const string DisableAliasGeneration = "DisableAliasGeneration"; // 191
        public const string DisableMailboxStoreSelection = "DisableMailboxStoreSelection"; // 192
        public const string AliasUseIncrementCounter = "AliasUseIncrementCounter"; // 193
        public const string ActivateMailboxStoreSelectionRule = "ActivateMailboxStoreSelectionRule"; // 194
        public const string EnterType = "EnterType"; // 195
        public const string GenerationRulesList = "GenerationRulesList"; // 196
        public const string AttributeValueMaximumLength = "AttributeValueMaximumLength"; // 197
        public const string UniquenessScope = "UniquenessScope"; // 198
        public const string AliasEnterType = "AliasEnterType"; // 199
        public const string AliasUniquenessScope = "AliasUniquenessScope"; // 200
        public const string UPNPrefixSameAsLogonName = "UPNPrefixSameAsLogonName"; // 201
        public const string CharTransformationType = "CharTransformationType"; // 202
        public const string ManualEditDescriptionAndError = "ManualEditDescriptionAndError"; // 203
        public const string DGMaxErrorMessagesCount = "DGMaxErrorMessagesCount"; // 204
        public const string DGMaxUpdateValuesCountPerIter = "DGMaxUpdateValuesCountPerIter"; // 205
        public const string DGIsNestingAllowed = "DGIsNestingAllowed"; // 206
        /// <summary>
        /// It is declared before ProhibitedSymbols (207), although its ID is 210. Both switches
        /// place it by ID, and declaration order never affects matching.
        /// </summary>
        public const string PreProcessBeforeApproval = "PreProcessBeforeApproval"; // 210
        public const string ProhibitedSymbols = "ProhibitedSymbols"; // 207
        public const string AllowedHomeFolderShares = "AllowedHomeFolderShares"; // 208
        public const string RestrictManualInput = "RestrictManualInput"; // 209
        public const string ObjectClassFilter = "ObjectClassFilter"; // 211
        public const string SkipHomeFolderCreation = "SkipHomeFolderCreation"; // 212
        /// <summary>
        /// The Undo-prefixed constants take the consecutive IDs 213 to 218.
        /// </summary>
        public const string UndoUserAccountDeprovisioning = "UndoUserAccountDeprovisioning"; // 213
        public const string UndoUserAccountRelocation = "UndoUserAccountRelocation"; // 214
        public const string UndoGroupMembershipRemoval = "UndoGroupMembershipRemoval"; // 215
        public const string UndoHomeFolderDeprovisioning = "UndoHomeFolderDeprovisioning"; // 216
        public const string UndoExchangeMailboxDeprovisioning = "UndoExchangeMailboxDeprovisioning"; // 217
        public const string UndoUserAccountDeletion = "UndoUserAccountDeletion"; // 218
        public const string PromptToResetPassword = "PromptToResetPassword"; // 219
        public const string DoNotCreateByDefault = "DoNotCreateByDefault"; // 220
        /// <summary>
        /// DoNotForceByDefault holds the highest ID, 221, so any larger ID converts to an empty
        /// string.
        /// </summary>
        public const string DoNotForceByDefault = "DoNotForceByDefault"; // 221

        // Returns legacy ID for the specified parameter name
        // or 0 (zero) if the parameter name is unknown.
        public static int GetLegacyIDFromName(string name) {
            // A string switch compares ordinally and case-sensitively. "filter" or "Filter "
            // returns 0, and so does a null name, without an exception.
            switch (name) {
                // Cases run in ascending ID order to mirror GetNameFromLegacyID. Any new parameter
                // must get the same ID in both switches, or the round trip breaks.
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
                // This case label is the Guid string constant, so GetLegacyIDFromName("Guid")
                // returns 59.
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
                // This case uses this class's own ChangeHistoryLogFilter. The same text returns 78
                // here, even though PolicyNames returns 48 for it.
                case ChangeHistoryLogFilter:
                    return 78;
                case GroupGuids:
                    return 83;
                case ObjectMembershipBehavior:
                    return 84;
                case Condition:
                    return 85;
                case ThrowException:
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
                // ProhibitedSymbols (207) comes before PreProcessBeforeApproval (210) here,
                // following ID order rather than the declaration order above.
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
            }
            // This is reached for any string without a case: an empty string, null, or a
            // PolicyNames-only name such as "Script". No constant here has ID 0, so 0 can safely
            // mean unknown.
            return 0;
        }

        // Returns the name for the policy parameter with
        // specified legacy ID, or empty string if the ID is unknown.
        public static string GetNameFromLegacyID(int id) {
            // The ID is matched by exact value. Zero, negative numbers, gap IDs such as 3 or 100,
            // and anything above 221 fall through every case.
            switch (id) {
                // Each case returns the declared constant. For example, 50 returns ApplyOnto, and
                // GetLegacyIDFromName(ApplyOnto) gives 50 back.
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
                // 59 returns the string constant Guid, whose text is "Guid", not a System.Guid
                // value.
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
                // 210 lies after ProhibitedSymbols, AllowedHomeFolderShares and
                // RestrictManualInput (207 to 209). PreProcessBeforeApproval is matched here, not
                // where it is declared.
                case 210:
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
            }
            // An unknown ID yields an empty string, never null. No parameter constant is empty, so
            // an empty result always means the ID had no case.
            return String.Empty;
        }
    }
}
