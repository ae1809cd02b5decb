/*
 * Defines operation types as string constants and maps requests to them. DetectOperationType uses
 * the request's type name as the operation type. The exception is a modify request that only adds
 * or deletes member values: it becomes a group membership change, or a self membership change when
 * its single value is the initiator's DN. GetDisplayName turns a type, plus the attribute
 * operation for the two membership types, into a display string held in OperationTypeDisplayNames.
 */
namespace SybeTixServer.Common.Services {
    public static class OperationTypes {
        public const string CopyObject = "CopyObject";
        public const string CreateObject = "CreateObject";
        public const string DeleteObject = "DeleteObject";
        public const string UnDeleteObject = "UnDeleteObject";
        public const string Deprovision = "Deprovision";
        public const string UndoDeprovision = "UndoDeprovision";
        public const string GroupMembershipChange = "GroupMembershipChange";
        public const string ModifyObject = "ModifyObject";
        public const string MoveObject = "MoveObject";
        public const string RenameObject = "RenameObject";
        public const string SelfGroupMembershipChange = "SelfGroupMembershipChange";
        public const string RunScheduledWorkflow = "RunScheduledWorkflow";

        /// <summary>
        /// Depends on request type names matching these constants. A request whose type is
        /// ModifyObject must be a ModifyObjectRequest, or the cast throws. Example: only attribute
        /// "member", operation Add, one value equal to the initiator's DN by DNUtils.EqualDN gives
        /// SelfGroupMembershipChange. The same request with two values or another DN gives
        /// GroupMembershipChange.
        /// </summary>
        public static string DetectOperationType(Requests.Request request, InitiatorInformation initiatorInfo) {
            switch (request.RequestType) {
                // To enable server-side approval, also treat self membership change specially for
                // modification of "member" attribute
                case OperationTypes.ModifyObject: {
                        var ModifyObjRequest = (Requests.ModifyObjectRequest)request;
                        // A second attribute of any kind, or a member attribute whose operation is
                        // neither Add nor Delete, breaks out and returns plain ModifyObject.
                        if (ModifyObjRequest.Attributes.Count == 1) {
                            var membersAttr = ModifyObjRequest.Attributes["member"];
                            if (membersAttr != null) {
                                if (membersAttr.Operation == ArsAttributeOperation.Add ||
                                    membersAttr.Operation == ArsAttributeOperation.Delete) {
                                    // An empty or null initiator DN never counts as self, so the
                                    // change is reported as an ordinary group membership change.
                                    if (membersAttr.Count == 1 &&
                                        !string.IsNullOrEmpty(initiatorInfo.DN) &&
                                        DNUtils.EqualDN(membersAttr.StringValue, initiatorInfo.DN))
                                        return OperationTypes.SelfGroupMembershipChange;
                                    else
                                        return OperationTypes.GroupMembershipChange;
                                }
                            }
                        }
                    }
                    break;
            }
            return request.RequestType;
        }

        /// <summary>
        /// Returns null for any type not listed here. attributeOperation is read only for the two
        /// membership types.
        /// </summary>
        public static string GetDisplayName(string operationType, ArsAttributeOperation attributeOperation) {
            switch (operationType) {
                case OperationTypes.CopyObject:
                    return OperationTypeDisplayNames.Copy;
                case OperationTypes.CreateObject:
                    return OperationTypeDisplayNames.Create;
                case OperationTypes.DeleteObject:
                    return OperationTypeDisplayNames.Delete;
                case OperationTypes.UnDeleteObject:
                    return OperationTypeDisplayNames.UnDelete;
                case OperationTypes.Deprovision:
                    return OperationTypeDisplayNames.Deprovision;
                case OperationTypes.ModifyObject:
                    return OperationTypeDisplayNames.Modify;
                case OperationTypes.MoveObject:
                    return OperationTypeDisplayNames.Move;
                case OperationTypes.RenameObject:
                    return OperationTypeDisplayNames.Rename;
                case OperationTypes.UndoDeprovision:
                    return OperationTypeDisplayNames.UnDeprovision;
                case OperationTypes.GroupMembershipChange:
                    // Every attribute operation except Delete, Add included, counts as adding, so
                    // it maps to add members here and to join below.
                    if (attributeOperation != ArsAttributeOperation.Delete)
                        return OperationTypeDisplayNames.AddMembersToGroup;
                    else
                        return OperationTypeDisplayNames.RemoveMembersFromGroup;
                case OperationTypes.SelfGroupMembershipChange:
                    if (attributeOperation != ArsAttributeOperation.Delete)
                        return OperationTypeDisplayNames.JoinGroup;
                    else
                        return OperationTypeDisplayNames.LeaveGroup;
                case OperationTypes.RunScheduledWorkflow:
                    return OperationTypeDisplayNames.RunScheduledWorkflow;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Static field initializers copy each ErrorStrings value once, when the class is first used.
    /// Later reads return that copy.
    /// </summary>
    public static class OperationTypeDisplayNames {
        public static string Copy = ErrorStrings.OperationCopy;
        public static string Move = ErrorStrings.OperationMove;
        public static string Create = ErrorStrings.OperationCreate;
        public static string Delete = ErrorStrings.OperationDelete;
        public static string UnDelete = ErrorStrings.OperationUnDelete;
        public static string Modify = ErrorStrings.OperationModify;
        public static string Rename = ErrorStrings.OperationRename;
        public static string Deprovision = ErrorStrings.OperationDeprovision;
        public static string UnDeprovision = ErrorStrings.OperationUndeprovision;
        public static string AddMembersToGroup = ErrorStrings.OperationAddMembersToGroup;
        public static string RemoveMembersFromGroup = ErrorStrings.OperationRemoveMembersFromGroup;
        public static string JoinGroup = ErrorStrings.OperationJoinGroup;
        public static string LeaveGroup = ErrorStrings.OperationLeaveGroup;
        public static string RunScheduledWorkflow = ErrorStrings.OperationRunScheduledWorkflow;
    }
}
