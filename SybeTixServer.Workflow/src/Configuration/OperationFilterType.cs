/*
 * String names of operation filter types, each value equal to its constant's name, covering any
 * operation, advanced conditions, script, object create, delete, modify and move, membership
 * changes, and user deprovisioning and its undo.
 */
using System;

namespace SybeTixServer.Workflow.Configuration
{
    public static class OperationFilterType
    {
        public const String AdvancedConditions = "AdvancedConditions";
        public const String AnyOperation = "AnyOperation";
        public const String CreateObject = "CreateObject";
        public const String DeleteObject = "DeleteObject";
        public const String GroupMembershipChange = "GroupMembershipChange";
        public const String ModifyObject = "ModifyObject";
        public const String MoveObject = "MoveObject";
        public const String Script = "Script";
        /// <summary>
        /// These values differ from OperationTypes.Deprovision and UndoDeprovision, so the two sets
        /// cannot be matched as equal strings.
        /// </summary>
        public const String UserDeprovisioning = "UserDeprovisioning";
        public const String UserUnDeprovision = "UserUnDeprovision";
        public const String UserGroupMembershipChange = "UserGroupMembershipChange";
    }
}
