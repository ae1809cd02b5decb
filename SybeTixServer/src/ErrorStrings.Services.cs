namespace SybeTixServer {
    // The strings of the workflow and approval contracts (here and in SybeTixServer.Workflow); the
    // rest of the class is in ErrorStrings.Designer.cs, and ErrorStrings.resx holds the texts of both.
    internal partial class ErrorStrings {

        /// <summary>
        ///   Looks up a localized string similar to I confirm that the information above is correct..
        /// </summary>
        internal static string DefaultAgreement {
            get {
                return ResourceManager.GetString("DefaultAgreement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add {0} to the group {1}..
        /// </summary>
        internal static string DescriptionBodyAddMember {
            get {
                return ResourceManager.GetString("DescriptionBodyAddMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create the {0} {1}..
        /// </summary>
        internal static string DescriptionBodyCreate {
            get {
                return ResourceManager.GetString("DescriptionBodyCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete the {0} {1}..
        /// </summary>
        internal static string DescriptionBodyDelete {
            get {
                return ResourceManager.GetString("DescriptionBodyDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deprovision the {0} {1}..
        /// </summary>
        internal static string DescriptionBodyDeprovision {
            get {
                return ResourceManager.GetString("DescriptionBodyDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} asks to join the group {1}..
        /// </summary>
        internal static string DescriptionBodyJoin {
            get {
                return ResourceManager.GetString("DescriptionBodyJoin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Join the group {0}..
        /// </summary>
        internal static string DescriptionBodyJoin1 {
            get {
                return ResourceManager.GetString("DescriptionBodyJoin1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} asks to leave the group {1}..
        /// </summary>
        internal static string DescriptionBodyLeave {
            get {
                return ResourceManager.GetString("DescriptionBodyLeave", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Leave the group {0}..
        /// </summary>
        internal static string DescriptionBodyLeave1 {
            get {
                return ResourceManager.GetString("DescriptionBodyLeave1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modify the {0} {1}..
        /// </summary>
        internal static string DescriptionBodyModify {
            get {
                return ResourceManager.GetString("DescriptionBodyModify", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move the {0} {1}..
        /// </summary>
        internal static string DescriptionBodyMove {
            get {
                return ResourceManager.GetString("DescriptionBodyMove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove {0} from the group {1}..
        /// </summary>
        internal static string DescriptionBodyRemoveMember {
            get {
                return ResourceManager.GetString("DescriptionBodyRemoveMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore the deleted {0} {1}..
        /// </summary>
        internal static string DescriptionBodyUnDelete {
            get {
                return ResourceManager.GetString("DescriptionBodyUnDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undo the deprovisioning of the {0} {1}..
        /// </summary>
        internal static string DescriptionBodyUndoDeprovision {
            get {
                return ResourceManager.GetString("DescriptionBodyUndoDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add members to {0}.
        /// </summary>
        internal static string DescriptionSubjectAddMember {
            get {
                return ResourceManager.GetString("DescriptionSubjectAddMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectCreate {
            get {
                return ResourceManager.GetString("DescriptionSubjectCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectDelete {
            get {
                return ResourceManager.GetString("DescriptionSubjectDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deprovision {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectDeprovision {
            get {
                return ResourceManager.GetString("DescriptionSubjectDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Join {0}.
        /// </summary>
        internal static string DescriptionSubjectJoin {
            get {
                return ResourceManager.GetString("DescriptionSubjectJoin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Leave {0}.
        /// </summary>
        internal static string DescriptionSubjectLeave {
            get {
                return ResourceManager.GetString("DescriptionSubjectLeave", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modify {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectModify {
            get {
                return ResourceManager.GetString("DescriptionSubjectModify", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectMove {
            get {
                return ResourceManager.GetString("DescriptionSubjectMove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove members from {0}.
        /// </summary>
        internal static string DescriptionSubjectRemoveMember {
            get {
                return ResourceManager.GetString("DescriptionSubjectRemoveMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectUnDelete {
            get {
                return ResourceManager.GetString("DescriptionSubjectUnDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undo deprovisioning of {0} {1}.
        /// </summary>
        internal static string DescriptionSubjectUndoDeprovision {
            get {
                return ResourceManager.GetString("DescriptionSubjectUndoDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Approval Rule.
        /// </summary>
        internal static string NewApprovalRuleName {
            get {
                return ResourceManager.GetString("NewApprovalRuleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Attestation Review.
        /// </summary>
        internal static string NewAttestationName {
            get {
                return ResourceManager.GetString("NewAttestationName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No changes requested to the name or location..
        /// </summary>
        internal static string NoChangesRequestedToNameOrLocation {
            get {
                return ResourceManager.GetString("NoChangesRequestedToNameOrLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No changes requested to this property..
        /// </summary>
        internal static string NoChangesRequestedToThisProperty {
            get {
                return ResourceManager.GetString("NoChangesRequestedToThisProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No data available..
        /// </summary>
        internal static string NoDataAvailable {
            get {
                return ResourceManager.GetString("NoDataAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add members to group.
        /// </summary>
        internal static string OperationAddMembersToGroup {
            get {
                return ResourceManager.GetString("OperationAddMembersToGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        internal static string OperationCopy {
            get {
                return ResourceManager.GetString("OperationCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        internal static string OperationCreate {
            get {
                return ResourceManager.GetString("OperationCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string OperationDelete {
            get {
                return ResourceManager.GetString("OperationDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deprovision.
        /// </summary>
        internal static string OperationDeprovision {
            get {
                return ResourceManager.GetString("OperationDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Join group.
        /// </summary>
        internal static string OperationJoinGroup {
            get {
                return ResourceManager.GetString("OperationJoinGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Leave group.
        /// </summary>
        internal static string OperationLeaveGroup {
            get {
                return ResourceManager.GetString("OperationLeaveGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modify.
        /// </summary>
        internal static string OperationModify {
            get {
                return ResourceManager.GetString("OperationModify", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        internal static string OperationMove {
            get {
                return ResourceManager.GetString("OperationMove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove members from group.
        /// </summary>
        internal static string OperationRemoveMembersFromGroup {
            get {
                return ResourceManager.GetString("OperationRemoveMembersFromGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        internal static string OperationRename {
            get {
                return ResourceManager.GetString("OperationRename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run scheduled workflow.
        /// </summary>
        internal static string OperationRunScheduledWorkflow {
            get {
                return ResourceManager.GetString("OperationRunScheduledWorkflow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add by schedule on.
        /// </summary>
        internal static string OperationSummaryAddByScheduleOn {
            get {
                return ResourceManager.GetString("OperationSummaryAddByScheduleOn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add members.
        /// </summary>
        internal static string OperationSummaryAddMembers {
            get {
                return ResourceManager.GetString("OperationSummaryAddMembers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add now.
        /// </summary>
        internal static string OperationSummaryAddNow {
            get {
                return ResourceManager.GetString("OperationSummaryAddNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Change.
        /// </summary>
        internal static string OperationSummaryChange {
            get {
                return ResourceManager.GetString("OperationSummaryChange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to changed to.
        /// </summary>
        internal static string OperationSummaryChangedTo {
            get {
                return ResourceManager.GetString("OperationSummaryChangedTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear members.
        /// </summary>
        internal static string OperationSummaryClearMembers {
            get {
                return ResourceManager.GetString("OperationSummaryClearMembers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to cleared.
        /// </summary>
        internal static string OperationSummaryCleared {
            get {
                return ResourceManager.GetString("OperationSummaryCleared", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        internal static string OperationSummaryCopy {
            get {
                return ResourceManager.GetString("OperationSummaryCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy of:.
        /// </summary>
        internal static string OperationSummaryCopyOf {
            get {
                return ResourceManager.GetString("OperationSummaryCopyOf", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        internal static string OperationSummaryCreate {
            get {
                return ResourceManager.GetString("OperationSummaryCreate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string OperationSummaryDelete {
            get {
                return ResourceManager.GetString("OperationSummaryDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deprovision.
        /// </summary>
        internal static string OperationSummaryDeprovision {
            get {
                return ResourceManager.GetString("OperationSummaryDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group:.
        /// </summary>
        internal static string OperationSummaryGroup {
            get {
                return ResourceManager.GetString("OperationSummaryGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Member to add:.
        /// </summary>
        internal static string OperationSummaryMemberToAdd {
            get {
                return ResourceManager.GetString("OperationSummaryMemberToAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Member to remove:.
        /// </summary>
        internal static string OperationSummaryMemberToRemove {
            get {
                return ResourceManager.GetString("OperationSummaryMemberToRemove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        internal static string OperationSummaryMove {
            get {
                return ResourceManager.GetString("OperationSummaryMove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move to:.
        /// </summary>
        internal static string OperationSummaryMoveTo {
            get {
                return ResourceManager.GetString("OperationSummaryMoveTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string OperationSummaryName {
            get {
                return ResourceManager.GetString("OperationSummaryName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Never remove.
        /// </summary>
        internal static string OperationSummaryNeverRemove {
            get {
                return ResourceManager.GetString("OperationSummaryNeverRemove", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Property:.
        /// </summary>
        internal static string OperationSummaryProperty {
            get {
                return ResourceManager.GetString("OperationSummaryProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reason:.
        /// </summary>
        internal static string OperationSummaryReason {
            get {
                return ResourceManager.GetString("OperationSummaryReason", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove by schedule on.
        /// </summary>
        internal static string OperationSummaryRemoveByScheduleOn {
            get {
                return ResourceManager.GetString("OperationSummaryRemoveByScheduleOn", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove members.
        /// </summary>
        internal static string OperationSummaryRemoveMembers {
            get {
                return ResourceManager.GetString("OperationSummaryRemoveMembers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        internal static string OperationSummaryRename {
            get {
                return ResourceManager.GetString("OperationSummaryRename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename to:.
        /// </summary>
        internal static string OperationSummaryRenameTo {
            get {
                return ResourceManager.GetString("OperationSummaryRenameTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace members.
        /// </summary>
        internal static string OperationSummaryReplaceMembers {
            get {
                return ResourceManager.GetString("OperationSummaryReplaceMembers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore to:.
        /// </summary>
        internal static string OperationSummaryRestoreTo {
            get {
                return ResourceManager.GetString("OperationSummaryRestoreTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Temporal membership setting:.
        /// </summary>
        internal static string OperationSummaryTMSetting {
            get {
                return ResourceManager.GetString("OperationSummaryTMSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        internal static string OperationSummaryUnDelete {
            get {
                return ResourceManager.GetString("OperationSummaryUnDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undo deprovisioning of.
        /// </summary>
        internal static string OperationSummaryUnDeprovision {
            get {
                return ResourceManager.GetString("OperationSummaryUnDeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to values appended:.
        /// </summary>
        internal static string OperationSummaryValuesAppended {
            get {
                return ResourceManager.GetString("OperationSummaryValuesAppended", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to values removed:.
        /// </summary>
        internal static string OperationSummaryValuesRemoved {
            get {
                return ResourceManager.GetString("OperationSummaryValuesRemoved", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        internal static string OperationUnDelete {
            get {
                return ResourceManager.GetString("OperationUnDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undo deprovisioning.
        /// </summary>
        internal static string OperationUndeprovision {
            get {
                return ResourceManager.GetString("OperationUndeprovision", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (add now).
        /// </summary>
        internal static string TGMAddNow {
            get {
                return ResourceManager.GetString("TGMAddNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (add on {0}).
        /// </summary>
        internal static string TGMAddSchedule {
            get {
                return ResourceManager.GetString("TGMAddSchedule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (join now).
        /// </summary>
        internal static string TGMJoinNow {
            get {
                return ResourceManager.GetString("TGMJoinNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (join on {0}).
        /// </summary>
        internal static string TGMJoinSchedule {
            get {
                return ResourceManager.GetString("TGMJoinSchedule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (never leave).
        /// </summary>
        internal static string TGMLeaveNever {
            get {
                return ResourceManager.GetString("TGMLeaveNever", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (leave now).
        /// </summary>
        internal static string TGMLeaveNow {
            get {
                return ResourceManager.GetString("TGMLeaveNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (leave on {0}).
        /// </summary>
        internal static string TGMLeaveSchedule {
            get {
                return ResourceManager.GetString("TGMLeaveSchedule", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (never remove).
        /// </summary>
        internal static string TGMRemoveNever {
            get {
                return ResourceManager.GetString("TGMRemoveNever", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (remove now).
        /// </summary>
        internal static string TGMRemoveNow {
            get {
                return ResourceManager.GetString("TGMRemoveNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (remove on {0}).
        /// </summary>
        internal static string TGMRemoveSchedule {
            get {
                return ResourceManager.GetString("TGMRemoveSchedule", resourceCulture);
            }
        }
    }
}
