namespace SybeTixServer
{
	#region Class ControlNames

	/// <summary>
	/// Defines control names used by ADSI providers.
	/// </summary>
	public static class ControlNames
	{
		#region Constants

		/// <summary>
		/// Control name which is used for some business logic validations.
		/// </summary>
		public const string AllowApproval = "AllowApproval";

		/// <summary>
		/// Control name which is used for some business logic validations.
		/// </summary>
		public const string ApplicationID = "ApplicationID";

		/// <summary>
		/// Control name which is used to get information about the completion status of the run operation
		/// </summary>
		public const string OperationStatus = "OperationStatus";

		/// <summary>
		/// Control name which is used to add a tag to run operation
		/// </summary>
		public const string OperationTag = "OperationTag";

		/// <summary>
		/// Control name which is used for getting XmlOperation after run operation
		/// </summary>
		public const string ReturnXmlOperation = "ReturnXmlOperation";

		/// <summary>
		/// Control name which is used for some business logic validations.
		/// </summary>
		public const string UseCurrentDomainParams = "39";

		/// <summary>
		/// Control name which is used for processing of run operations with Xml format.
		/// </summary>
		public const string XmlOperation = "XmlOperation";
		
		/// <summary>
		/// Control name which is used for processing of run operations with test status.
		/// </summary>
		public const string TestOperation = "TestOperation";

		/// <summary>
		/// Control name which is used for processing of run operations with Xml format.
		/// </summary>
		public const string ChangeHistoryCookie = "ChangeHistoryCookie";

		/// <summary>
		/// Control name which is used for processing of run operations with Xml format.
		/// </summary>
		public const string ChangeHistoryLastPage = "ChangeHistoryLastPage";

		/// <summary>
		/// Control name which is used for processing of run operations with Xml format.
		/// </summary>
		public const string ChangeHistoryPageDirection = "ChangeHistoryPageDirection";

		/// <summary>
		/// Control name which is used for processing of run operations with Xml format.
		/// </summary>
		public const string ChangeHistoryPageSize = "ChangeHistoryPageSize";

		/// <summary>
		/// Control name which is used for processing of run operations with Xml format.
		/// </summary>
		public const string ChangeHistorySubquery = "ChangeHistorySubquery";

		/// <summary>
		/// Control name which is used to specify a parameter for Exchange Policy.
		/// </summary>
		/// <remarks>Full name is InternalARSControl_homeMDB.</remarks>
		public const string InternalARSControl_homeMDB = "41";

		/// <summary>
		/// Control which designates which Exchange alias should be used
		/// when allocating a mailbox for a user.  If this is specified
		/// and in effect when Exchange generates an account e-mail alias,
		/// Exchange will use this value in the alias if generating a mailbox
		/// for the user.
		/// </summary>
		public const string InternalARSControl_mailNickname = "InternalARSControl_mailNickname";

		/// <summary>
		/// Indicates that the Run operation should not be saved. May be used in XML requests.
		/// </summary>
		public const string SkipSaveOperation = "SkipSaveOperation";

		/// <summary>
		/// Control name which is used to specify a parameter for Exchange Policy.
		/// </summary>
		/// <remarks>Full name is InternalARSControl_previousHomeFolder.</remarks>
		public const string InternalARSControl_previousHomeFolder = "InternalARSControl_previousHomeFolder";

		/// <summary>
		/// Control name which is used to specify a parameter for Exchange Policy.
		/// </summary>
		/// <remarks>Full name is InternalARSControl_originalHomeFolderPath.</remarks>
		public const string InternalARSControl_originalHomeFolderPath = "InternalARSControl_originalHomeFolderPath";

		/// <summary>
		/// Control name which is used to specify a parameter for Exchange Policy.
		/// </summary>
		/// <remarks>Full name is InternalARSControl_previousHomeShare.</remarks>
		public const string InternalARSControl_previousHomeShare = "InternalARSControl_previousHomeShare";

		/// <summary>
		/// Control name that defines the GUID of the attestation review instance
		//  for which the attestation tasks list is requested.
		/// </summary>
		public const string AttestationReviewGuid = "AttestationReviewGuid";

		/// <summary>
		/// Control name that defines the status of tasks for which the tasks list is requested.
		/// </summary>
		public const string GetAttestationReviewTasksByStatus = "GetAttestationReviewTasksByStatus";

		/// <summary>
		/// Get information wether home folder will be created 
		/// for user account change
		/// </summary>
		public const string SkipHomeFolderCreation = "SkipHomeFolderCreation";

		/// <summary>
		/// Control name for obtaining object distinguished name.
		/// </summary>
		public const string ObjectDN = "11";

		/// <summary>
		/// Control name for obtaining IndirectMembership.
		/// </summary>
		public const string IndirectMembershipGetData = "IndirectMembership-GetData";

		/// <summary>
		/// Control name for obtaining PrimaryGroup.
		/// </summary>
		public const string PrimaryGroupGetData = "PrimaryGroup-GetData";

		/// <summary>
		/// Control name which is used to get start and end time from ScheduledLink object.
		/// </summary>
		public const string ScheduledLinkGetStartEndTime = "ScheduledLink-GetStartEndTime";

		/// <summary>
		/// Control name which is used to get information about the pending status from ScheduledLink object.
		/// </summary>
		public const string ScheduledLinkGetPending = "ScheduledLink-GetPending";

		/// <summary>
		/// Control name which is used to set the time to ScheduledOperation object.
		/// </summary>
		public const string ScheduledOperationSetTime = "ScheduledOperation-SetTime";

		/// <summary>
		/// Control name which is used to specify the reason for the operation to be in pending status
		/// </summary>
		public const string InternalARSControl_pendingReason = "InternalARSControl_pendingReason";

		/// <summary>
		/// Used to select run Legacy or Advanced deprovision. Used with Run operation.
		/// </summary>
		public const string UnDeprovisionLegacy = "UnDeprovisionLegacy";

		#endregion
	}

	#endregion

	#region Class ControlValues

	/// <summary>
	/// Defines control values used by ADSI providers.
	/// </summary>
	public static class ControlValues
	{
		#region Constants

		/// <summary>
		/// Control value which is used for processing of run operations with subqueries via VBSChangeHistory provider.
		/// </summary>
		public const string Check = "Check";

		/// <summary>
		/// Control value which is used for confirmation of run operations.
		/// </summary>
		public const string Confirm = "Confirm";

		/// <summary>
		/// Control value which is used for processing of run operations with subqueries via VBSChangeHistory provider.
		/// </summary>
		public const string Never = "Never";

		/// <summary>
		/// Control value which is used for processing of run operations with subqueries via VBSChangeHistory provider.
		/// </summary>
		public const string Now = "Now";

		#endregion
	}

	#endregion
}
