/*
 * Holds value types only: enumerations and one static class of string constants, with no methods
 * or state of their own. In the enums marked [Flags], every member other than a None is a single
 * bit, so members combine with bitwise OR and are tested with AND masks. The other enums are plain
 * choices, numbered either explicitly or upward from zero. Two enums carry XmlEnum attributes, so
 * XmlSerializer writes and reads their members as the given text instead of the member names.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer {
    /// <summary>
    /// Each member is a distinct bit from 0x0001 to 0x0800, so one value can hold several flags;
    /// for example ReadOnly | AlwaysReadable is 0x00C0. Test a single flag with (value &amp; flag)
    /// != 0 or HasFlag. No member is zero, so default(AttributeSchemaFlags) has no name and
    /// ToString gives "0".
    /// </summary>
    [Flags]
    public enum AttributeSchemaFlags {
        Conventional = 0x0001,
        BuiltinVA = 0x0002,
        CustomVA = 0x0004,
        CustomStoredVA = 0x0008,
        ValueIsSecret = 0x0010,
        HasOwnAAE = 0x0020,
        ReadOnly = 0x0040,
        AlwaysReadable = 0x0080,
        Complex = 0x0100,
        PreserveInTombstone = 0x0200,
        CachedVA = 0x0400,
        HeavyAttribute = 0x0800,
    }

    /// <summary>
    /// Values are spelled out from 0 to 9, so each member keeps its integer if members are
    /// reordered or inserted; casting an int outside that range still succeeds but matches no
    /// member.
    /// </summary>
    public enum LdapFilterOperator {
        And = 0,
        Or = 1,
        Not = 2,
        EqualityMatch = 3,
        Substrings = 4,
        GreaterOrEqual = 5,
        LessOrEqual = 6,
        Present = 7,
        ApproximateMatch = 8,
        ExtensibleMatch = 9
    }

    /// <summary>
    /// A three-valued result in which Undefined is an outcome separate from False, so treating
    /// every result that is not True as False merges the two. The default value is False, since it
    /// is 0.
    /// </summary>
    public enum LdapFilterResult {
        False = 0,
        True = 1,
        Undefined = 2
    }

    /// <summary>
    /// None is 0 and the other members are separate bits; 0x0002 has no member, so a value with
    /// that bit set, such as 3, formats as the number rather than as a list of names.
    /// </summary>
    [Flags]
    public enum SchemaDataSource {
        None = 0x0000,
        ActiveDirectory = 0x0001,
        ActiveRolesServer = 0x0004,
        NetworkResource = 0x0008
    }

    /// <summary>
    /// Members start at 0x0002, leaving bit 0x0001 without a name; Inherit | InheritOnly, for
    /// example, is 0x000A.
    /// </summary>
    [Flags]
    public enum LinkInheritanceFlags {
        None = 0,
        Inherit = 0x0002,
        NoPropagateInherit = 0x0004,
        InheritOnly = 0x0008
    }

    /// <summary>
    /// Each constant's text is identical to its identifier, including casing. Because these are
    /// const, their values are copied into every compiled caller, so a changed value only takes
    /// effect in code rebuilt against this class.
    /// </summary>
    public static class ClassNames {
        public const string addressBookContainer = "addressBookContainer";
        public const string attributeSchema = "attributeSchema";
        public const string classSchema = "classSchema";
        public const string computer = "computer";
        public const string configuration = "configuration";
        public const string contact = "contact";
        public const string container = "container";
        public const string displaySpecifier = "displaySpecifier";
        public const string domainDNS = "domainDNS";
        public const string edsAccessTemplate = "edsAccessTemplate";
        public const string edsAccessTemplatesContainer = "edsAccessTemplatesContainer";
        public const string edsACE = "edsACE";
        public const string edsADAMInstanceCacheConfig = "edsADAMInstanceCacheConfig";
        public const string edsApplication = "edsApplication";
        public const string edsAppSetting = "edsAppSetting";
        public const string edsApprovalRule = "edsApprovalRule";
        public const string edsApprovalRuleContainer = "edsApprovalRuleContainer";
        public const string edsARService = "edsARService";
        public const string edsARServicesContainer = "edsARServicesContainer";
        public const string edsAttestationReview = "edsAttestationReview";
        public const string edsAttestationReviewContainer = "edsAttestationReviewContainer";
        public const string edsAttestationReviewControlAction = "edsAttestationReviewControlAction";
        public const string edsAttestationReviewInstance = "edsAttestationReviewInstance";
        public const string edsClientSession = "edsClientSession";
        public const string edsClientSessionContainer = "edsClientSessionContainer";
        public const string edsComputerResourcesContainer = "edsComputerResourcesContainer";
        public const string edsConfigurationContainer = "edsConfigurationContainer";
        public const string edsDevice = "edsDevice";
        public const string edsDevicesContainer = "edsDevicesContainer";
        public const string edsDisplaySpecifierContainer = "edsDisplaySpecifierContainer";
        public const string edsDomainCacheConfig = "edsDomainCacheConfig";
        public const string edsDomainOptions = "edsDomainOptions";
        public const string edsLicenseInfo = "edsLicenseInfo";
        public const string edsARSLicenseInfo = "edsARSLicenseInfo";
        public const string edsSSMLicenseInfo = "edsSSMLicenseInfo";
        public const string edsLocalGroup = "edsLocalGroup";
        public const string edsLocalGroupsContainer = "edsLocalGroupsContainer";
        public const string edsLocalUser = "edsLocalUser";
        public const string edsLocalUsersContainer = "edsLocalUsersContainer";
        public const string edsMailConfiguration = "edsMailConfiguration";
        public const string edsManagedUnit = "edsManagedUnit";
        public const string edsManagedUnitsContainer = "edsManagedUnitsContainer";
        public const string edsMHReplicationPartner = "edsMHReplicationPartner";
        public const string edsMHReplicationContainer = "edsMHReplicationContainer";
        public const string edsOneViewSpecifier = "edsOneViewSpecifier";
        public const string edsOpenFile = "edsOpenFile";
        public const string edsOpenFilesContainer = "edsOpenFilesContainer";
        public const string edsPrintDataType = "edsPrintDataType";
        public const string edsPrintDataTypes = "edsPrintDataTypes";
        public const string edsPrinter = "edsPrinter";
        public const string edsPrinterDriver = "edsPrinterDriver";
        public const string edsPrinterDrivers = "edsPrinterDrivers";
        public const string edsPrintersContainer = "edsPrintersContainer";
        public const string edsPrinterPort = "edsPrinterPort";
        public const string edsPrinterPorts = "edsPrinterPorts";
        public const string edsPrintProcessor = "edsPrintProcessor";
        public const string edsPrintProcessors = "edsPrintProcessors";
        public const string edsPrintJob = "edsPrintJob";
        public const string edsPrintJobsContainer = "edsPrintJobsContainer";
        public const string edsPolicyObject = "edsPolicyObject";
        public const string edsPolicyObjectsContainer = "edsPolicyObjectsContainer";
        public const string edsPolicyType = "edsPolicyType";
        public const string edsPolicyTypesContainer = "edsPolicyTypesContainer";
        public const string edsPolicyObjectLink = "edsPolicyObjectLink";
        public const string edsRegistryContainer = "edsRegistryContainer";
        public const string edsRegistryKey = "edsRegistryKey";
        public const string edsRegistryKeyValue = "edsRegistryKeyValue";
        public const string edsRegistryKeyValuesContainer = "edsRegistryKeyValuesContainer";
        public const string edsReplicationContainer = "edsReplicationContainer";
        public const string edsReplicationPartner = "edsReplicationPartner";
        public const string edsRequestStorageConfiguration = "edsRequestStorageConfiguration";
        public const string edsRootDSE = "edsRootDSE";
        public const string edsScheduledTask = "edsScheduledTask";
        public const string edsScheduledTasksContainer = "edsScheduledTasksContainer";
        public const string edsAutomationWorkflowDefinition = "edsAutomationWorkflowDefinition";
        public const string edsScriptModule = "edsScriptModule";
        public const string edsScriptModuleContainer = "edsScriptModuleContainer";
        public const string edsService = "edsService";
        public const string edsServicePublicationConfig = "edsServicePublicationConfig";
        public const string edsServicesContainer = "edsServicesContainer";
        public const string edsSession = "edsSession";
        public const string edsSessionsContainer = "edsSessionsContainer";
        public const string edsShare = "edsShare";
        public const string edsSharesContainer = "edsSharesContainer";
        public const string edsVersionInfo = "edsVersionInfo";
        public const string edsVirtualAttribute = "edsVirtualAttribute";
        public const string edsWorkflowDefinition = "edsWorkflowDefinition";
        public const string edsWorkflowsContainer = "edsWorkflowsContainer";
        public const string foreignSecurityPrincipal = "foreignSecurityPrincipal";
        public const string group = "group";
        public const string inetOrgPerson = "inetOrgPerson";
        public const string msExchDynamicDistributionList = "msExchDynamicDistributionList";
        public const string msExchExchangeServer = "msExchExchangeServer";
        public const string msExchRecipientPolicyContainer = "msExchRecipientPolicyContainer";
        public const string organizationalUnit = "organizationalUnit";
        public const string person = "person";
        public const string printQueue = "printQueue";
        public const string top = "top";
        public const string user = "user";
        public const string userProxy = "userProxy";
        public const string volume = "volume";
    }

    [Flags]
    public enum SystemFlags {
        /// <summary>
        /// 0x80000000 is above int.MaxValue, so the literal must be cast to int inside unchecked.
        /// The result is int.MinValue, the sign bit, which makes any SystemFlags value that holds
        /// it negative.
        /// </summary>
        DisallowDelete = unchecked((int)0x80000000),
        ConfigAllowRename = 0x40000000,
        ConfigAllowMove = 0x20000000,
        ConfigAllowLimitedMove = 0x10000000,
        DomainDisallowRename = 0x08000000,
        DomainDisallowMove = 0x04000000,
        CrNtdsNc = 0x00000001,
        CrNtdsDomain = 0x00000002,
        /// <summary>
        /// This member has the same bit as CrNtdsNc, so a test for either name checks 0x00000001,
        /// and ToString of that value may print either name.
        /// </summary>
        AttrNotReplicated = 0x00000001,
        AttrIsConstructed = 0x00000004
    }

    /// <summary>
    /// Values are single bits, but the enum has no [Flags] attribute, so ToString of a combination
    /// such as Exchange_2003 | Exchange_2007 (0x0006) returns "6".
    /// </summary>
    public enum ExchangeVersion {
        None = 0x0000,
        Exchange_2000 = 0x0001,
        Exchange_2003 = 0x0002,
        Exchange_2007 = 0x0004,
        Exchange_2010 = 0x0008
    }

    /// <summary>
    /// Members are numbered implicitly from 0 to 2, so Immediate is the default; inserting a member
    /// before the end renumbers every member after it.
    /// </summary>
    public enum ParentOUDirection {
        Immediate,
        FromParentOU,
        FromDomain
    }

    /// <summary>
    /// Implicitly numbered: None is 0 and the default, Change is 1, Full is 2.
    /// </summary>
    public enum HomeDirectoryAccess {
        None,
        Change,
        Full
    }

    /// <summary>
    /// Undefined is 0, so a command that was never set reads as Undefined rather than Execute.
    /// </summary>
    public enum DeprovisionCommand {
        Undefined = 0,
        Execute = 1,
        ShowReport = 2
    }

    public enum DeprovisionStatus {
        Undefined = 0,
        Ok = 1,
        WithErrors = 2
    }

    /// <summary>
    /// Has the same values as DeprovisionCommand, member for member, so a cast between the two maps
    /// Execute to Execute and ShowReport to ShowReport.
    /// </summary>
    public enum UndoDeprovisionCommand { 
        Undefined = 0,
        Execute = 1,
        ShowReport = 2
    }

    /// <summary>
    /// Has the same values as DeprovisionStatus, member for member.
    /// </summary>
    public enum UndoDeprovisionStatus {
        Undefined = 0,
        Ok = 1,
        WithErrors = 2
    }

    /// <summary>
    /// None is 0, so an option that was never set reads as None.
    /// </summary>
    public enum SSLOptions
    {
        None = 0,
        Use = 1,
        Preferred = 2
    }

    /// <summary>
    /// MailboxTypeUnknown is 0xfffffff, seven hex digits, which is 268435455; it is positive, not
    /// -1, and lies far outside the 0 to 6 range of the other members.
    /// </summary>
    public enum MailboxType {
        MailboxDoesNotExist = 0,
        UserMailbox = 1,
        LegacyMailbox = 2,
        LinkedMailbox = 3,
        SharedMailbox = 4,
        RoomMailbox = 5,
        EquipmentMailbox = 6,
        MailboxTypeUnknown = 0xfffffff
    }

    public enum TextTokenType {
        Default,
        Boolean,
        Number,
        Enum,
        RFIValue
    }

	/// <summary>
	/// Explicit values leave gaps. The members run None 0 to NotEqualTo 4, then Regex 6, Reserved1
	/// 8, DoesNotStartWith 9, DoesNotEndWith 10 and Reserved2 12, then IsEmpty 13 through BitwiseOr
	/// 20, so 5, 7 and 11 have no member.
	/// </summary>
	public enum PropertyConditionOperator {
		[XmlEnum("")]
		None,
		[XmlEnum("=*")]
		StartsWith,
		[XmlEnum("*=")]
		EndsWith,
		[XmlEnum("==")]
		EqualTo,
		[XmlEnum("!=")]
		NotEqualTo,
		[XmlEnum("$=")]
		Regex = 6,
		[XmlEnum("??")]
		Reserved1 = 8,
		[XmlEnum("$^")]
		DoesNotStartWith,
		[XmlEnum("^$")]
		DoesNotEndWith,
		[XmlEnum("_/")]
		Reserved2 = 12,
		[XmlEnum("!*")]
		IsEmpty,
		[XmlEnum("**")]
		IsNotEmpty,
		[XmlEnum("~~")]
		Contains,
		[XmlEnum("!~")]
		DoesNotContain,
		/// <summary>
		/// This member and the three after it have no XmlEnum, so XmlSerializer uses the member
		/// name itself, such as GreaterOrEqual, as the XML text.
		/// </summary>
		GreaterOrEqual,
		LessOrEqual,
		BitwiseAnd,
		BitwiseOr
	}

	/// <summary>
	/// And and Or serialize as lower-case text, while NotAnd and NotOr keep their names. Removing
	/// the first two attributes would change their text to And and Or, and XmlSerializer would then
	/// reject existing lower-case XML.
	/// </summary>
	public enum PropertyConditionLinkOperator {
		[XmlEnum("and")]
		And,
		[XmlEnum("or")]
		Or,
		[XmlEnum("NotAnd")]
		NotAnd,
		[XmlEnum("NotOr")]
		NotOr
	}

    /// <summary>
    /// Explicit values run from 0 to 6, with Unspecified as the default.
    /// </summary>
    public enum UnifiedPropertyType {
        Unspecified = 0,
        String = 1,
        Boolean = 2,
        Integer = 3,
        LargeInteger = 4,
        DateTime = 5,
        Binary = 6
    }
}
