/*
 * Constants naming the XML namespace, elements and attributes of the service's messages, so
 * serialization attributes and readers share one spelling. The text "Type" serves as both an
 * element name and an attribute name, kept in separate classes by role.
 */
using SybeTixServer;

namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// The XML namespaces of the service's messages.
	/// </summary>
	public static class Schemas
	{
		public static class V10
		{
			/// <summary>
			/// Because it is const, the value is copied into every assembly that uses it at compile
			/// time. A change to XmlNamespaceNames.ActiveRolesServer takes effect there only after
			/// those assemblies are rebuilt.
			/// </summary>
			public const string MessagesNamespace = XmlNamespaceNames.ActiveRolesServer;
		}
	}

	/// <summary>
	/// Element names of the service's XML messages; each is the name of the element it stands for.
	/// </summary>
	public static class XmlElementNames
	{
		/// <summary>
		/// XML names are case-sensitive, so a constant must match the element's spelling exactly;
		/// "ApprovalTask" does not match an element written "approvalTask".
		/// </summary>
		public const string AdditionalParameters = "AdditionalParameters";
		public const string ApprovalTask = "ApprovalTask";
		public const string Computers = "Computers";
		public const string ContainerScope = "ContainerScope";
		public const string Description = "Description";
		public const string Exchange = "Exchange";
		public const string ExchangeStorage = "ExchangeStorage";
		public const string ExecutionReport = "ExecutionReport";
		public const string FindAndCheckCategory = "FindAndCheckCategory";
		public const string FindIn = "FindIn";
		public const string FoundObjectsLimit = "FoundObjectsLimit";
		public const string GroupForMembersScope = "GroupForMembersScope";
		public const string Groups = "Groups";
		public const string HasFoundObjectsLimit = "HasFoundObjectsLimit";
		public const string InactiveAccounts = "InactiveAccounts";
		public const string Keywords = "Keywords";
		public const string ManagedResourcesScope = "ManagedResourcesScope";
		public const string Model = "Model";
		public const string Object = "Object";
		public const string OperationFragment = "OperationFragment";
		public const string OperationItem = "OperationItem";
		public const string OperationSearchRequest = "OperationSearchRequest";
		public const string OperationSearchResponse = "OperationSearchResponse";
		public const string Printers = "Printers";
		public const string Role = "Role";
		public const string SaveApplicationDataRequest = "SaveApplicationDataRequest";
		public const string SaveApplicationDataResponse = "SaveApplicationDataResponse";
		public const string ScheduledLinkTask = "ScheduledLinkTask";
		public const string ScopeAndFilter = "ScopeAndFilter";
		public const string SearchActivityDefinition = "SearchActivityDefinition";
		public const string SearchActivityOptions = "SearchActivityOptions";
		public const string SearchFilter = "SearchFilter";
		public const string Server = "Server";
		public const string Store = "Store";
		public const string TaskActionRecord = "TaskActionRecord";
		public const string TaskSearchRequest = "TaskSearchRequest";
		public const string TaskSearchResponse = "TaskSearchResponse";
		public const string TextItem = "TextItem";
		public const string Type = "Type";
	}

	/// <summary>
	/// Attribute names of the service's XML messages; each is the name of the attribute it stands for.
	/// </summary>
	public static class XmlAttibuteNames
	{
		/// <summary>
		/// The same holds for attributes: a message attribute written "isEnabled" is not matched by
		/// IsEnabled.
		/// </summary>
		public const string Attribute = "Attribute";
		public const string Caps = "Caps";
		public const string DaysSinceAccountExpiration = "DaysSinceAccountExpiration";
		public const string DaysSinceLastLogon = "DaysSinceLastLogon";
		public const string DaysSincePasswordChange = "DaysSincePasswordChange";
		public const string Flags = "Flags";
		public const string IsEnabled = "IsEnabled";
		public const string PaperSize = "PaperSize";
		public const string Resolution = "Resolution";
		public const string SearchLevel = "SearchLevel";
		public const string Speed = "Speed";
		public const string Type = "Type";
	}
}
