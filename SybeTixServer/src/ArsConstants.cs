/*
 * Holds the shared constants: an enum of symbol kinds, XML namespace URIs, the string names of
 * request controls and a few string values those controls may carry. Everything here is a
 * compile-time constant with no state or behaviour, so C# copies each value into the code that
 * uses it when that code is compiled, and any change needs dependent assemblies rebuilt to take
 * effect.
 */
using System.Xml.Serialization;

namespace SybeTixServer {
	/// <summary>
	/// Members have no explicit values, so they get 0, 1 and 2 in declaration order; inserting or
	/// reordering members changes the number of any member stored or cast as an integer.
	/// </summary>
	public enum SymbolType {
		LineFeed,
		Tab,
		Bullet
	}

	/// <summary>
	/// The derived namespaces are built by appending a colon-separated suffix, so ActiveRolesServer
	/// must stay the common prefix of all of them.
	/// </summary>
	public static class XmlNamespaceNames {
		/// <summary>
		/// The derived constants below are concatenated at compile time, so changing this value
		/// changes every namespace built from it.
		/// </summary>
		public const string ActiveRolesServer = "urn:schemas-quest-com:ActiveRolesServer";
		/// <summary>
		/// For example, this evaluates to "urn:schemas-quest-com:ActiveRolesServer:Mail".
		/// </summary>
		public const string MailNotification = ActiveRolesServer + ":Mail";
		/// <summary>
		/// Built like MailNotification, this yields the base namespace followed by
		/// ":WorkflowParameters".
		/// </summary>
		public const string WorkflowParameters = ActiveRolesServer + ":WorkflowParameters";
		/// <summary>
		/// Two suffix segments are appended here, so a prefix test on the base namespace plus
		/// ":QuickConnect" also matches this value.
		/// </summary>
		public const string QuickConnectRequests = ActiveRolesServer + ":QuickConnect:Requests";
		/// <summary>
		/// Standard W3C namespaces; changing these would break interpretation of xsi, XHTML and XSL
		/// content.
		/// </summary>
		public const string SchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";
		public const string Xhtml = "http://www.w3.org/1999/xhtml";
        /// <summary>
        /// This is the XSLT namespace that .NET stylesheet processing such as XslCompiledTransform
        /// recognizes on stylesheet elements, so it must match exactly.
        /// </summary>
        public const string Xsl = "http://www.w3.org/1999/XSL/Transform";
    }

    /// <summary>
    /// Control names are matched as exact strings, so renaming a value breaks any peer that sends
    /// or expects the old name; some are short numeric strings rather than descriptive names.
    /// </summary>
    public static class ControlNames {
        /// <summary>
        /// All names use the default C# string equality, which is ordinal and case-sensitive, so
        /// "allowapproval" would not match this control.
        /// </summary>
        public const string AllowApproval = "AllowApproval";
        public const string ApplicationID = "ApplicationID";
        public const string OperationStatus = "OperationStatus";
        public const string OperationTag = "OperationTag";
        public const string ReturnXmlOperation = "ReturnXmlOperation";
        /// <summary>
        /// Numeric-string names must stay unique among themselves and must not be confused with
        /// their descriptive constant names.
        /// </summary>
        public const string UseCurrentDomainParams = "39";
        public const string XmlOperation = "XmlOperation";
        public const string TestOperation = "TestOperation";
        public const string ChangeHistoryCookie = "ChangeHistoryCookie";
        public const string ChangeHistoryLastPage = "ChangeHistoryLastPage";
        public const string ChangeHistoryPageDirection = "ChangeHistoryPageDirection";
        public const string ChangeHistoryPageSize = "ChangeHistoryPageSize";
        public const string ChangeHistorySubquery = "ChangeHistorySubquery";
        public const string ChangeHistoryByOperationID = "ChangeHistoryByOperationID";
        public const string RunHistoryByRunID = "RunHistoryByRunID";
        /// <summary>
        /// This value is a numeric string even though its name follows the InternalARSControl_
        /// pattern of the descriptive neighbours below, so a name prefix does not show whether the
        /// value is text or a number.
        /// </summary>
        public const string InternalARSControl_homeMDB = "41";
        public const string InternalARSControl_mailNickname = "InternalARSControl_mailNickname";
        public const string SkipSaveOperation = "SkipSaveOperation";
        public const string InternalARSControl_previousHomeFolder = "InternalARSControl_previousHomeFolder";
        public const string InternalARSControl_PreviousValidHomeFolder = "InternalARSControl_PreviousValidHomeFolder";
        public const string InternalARSControl_originalHomeFolderPath = "InternalARSControl_originalHomeFolderPath";
        public const string InternalARSControl_previousHomeShare = "InternalARSControl_previousHomeShare";
        public const string SkipHomeFolderCreation = "SkipHomeFolderCreation";
        /// <summary>
        /// As with the other numeric names, the constant name is the only readable label; do not
        /// assume a numeric value relates to its neighbours.
        /// </summary>
        public const string ObjectDN = "11";
        /// <summary>
        /// The value keeps a hyphen that the constant name drops, so a text search for the sent
        /// name must use the hyphenated form.
        /// </summary>
        public const string IndirectMembershipGetData = "IndirectMembership-GetData";
        public const string PrimaryGroupGetData = "PrimaryGroup-GetData";
        public const string ScheduledLinkGetStartEndTime = "ScheduledLink-GetStartEndTime";
        public const string ScheduledLinkGetPending = "ScheduledLink-GetPending";
        public const string ScheduledOperationSetTime = "ScheduledOperation-SetTime";
        public const string InternalARSControl_pendingReason = "InternalARSControl_pendingReason";
        public const string UnDeprovisionLegacy = "UnDeprovisionLegacy";
        public const string PreventHomeFolderPermissionsChange = "PreventHomeFolderPermissionsChange";
        public const string OwnershipExpansion = "OwnershipExpansion";
        public const string BypassCSVACache = "BypassCSVACache";
        public const string OperationReason = "OperationReason";
        public const string ShowDeletedObjectsContainer = "ShowDeletedObjectsContainer";
        public const string ShowRecycledObjects = "ShowRecycledObjects";
        public const string InternalARSControl_adSubtreeSearch = "50";
        public const string OwnershipExpansionSecondaryOwners = "OwnershipExpansion-SecondaryOwners";
        public const string OwnershipExpansionInheritedOwnership = "OwnershipExpansion-InheritedOwnership";
        public const string InternalARSControl_DeletedObject = "InternalARSControl_DeletedObject";
        public const string ReturnDeletedObjectsFromMU = "ReturnDeletedObjectsFromMU";
        public const string InternalARSControl_ShowDeactivatedLinks = "InternalARSControl_ShowDeactivatedLinks";
        /// <summary>
        /// Numeric names are matched as text, not numbers, so "60" and a padded "060" are different
        /// controls, and adjacent numbers like "60" and "61" need not be related.
        /// </summary>
        public const string InternalARSControl_DeleteDeprovisionedObject = "60";
        public const string OperationID = "OperationID";
        public const string InheritInitiatorInfo = "InheritInitiatorInfo";
        public const string ReliableSearch = "32";
        public const string InternalARSControl_CvsaProcessing = "12";
        public const string InternalARSControl_DoNotResolveExtendedDNOfMemberForAD = "61";
        public const string WIFormID = "WIFormID";
        public const string SendDiagnosticEmail = "SendDiagnosticEmail";
        public const string FunctionToDeclareParameters = "FunctionToDeclareParameters";
        public const string InternalARSControl_DoNotSplitRequest = "InternalARSControl_DoNotSplitRequest";
        public const string InitiatorCannotCancelOperation = "InitiatorCannotCancelOperation";
        public const string OwnershipExpansionExcludePrimaryOwners = "OwnershipExpansion-ExcludePrimaryOwners";
        /// <summary>
        /// This value is upper case and hyphenated, unlike its constant name, so it differs from
        /// "AdConditions" under ordinal comparison; ArsConditions follows the same pattern.
        /// </summary>
        public const string AdConditions = "AD-Conditions";
        public const string ArsConditions = "ARS-Conditions";
        public const string SearchForPublishedGroupsOnly = "SearchForPublishedGroupsOnly";
        public const string EnforceApproval = "EnforceApproval";
        public const string ExcludedWorkflows = "ExcludedWorkflows";
        public const string DisableSyncToMsExchCoManagedByLink = "DisableSyncToMsExchCoManagedByLink";
        public const string OwnershipExpansionMask = "OwnershipExpansion-Mask";
        public const string AttestationReviewGuid = "AttestationReviewGuid";
        public const string GetAttestationReviewTasksByStatus = "GetAttestationReviewTasksByStatus";
    }

    /// <summary>
    /// Values that controls such as approval or scheduling may carry; compared as exact strings.
    /// </summary>
    public static class ControlValues {
		/// <summary>
		/// These four values are distinct case-sensitive strings, so "now" or "CHECK" would match
		/// none of them under ordinal equality.
		/// </summary>
		public const string Check = "Check";
		public const string Confirm = "Confirm";
		public const string Never = "Never";
		public const string Now = "Now";
	}
}
