/*
 * String names of the subjects a workflow configuration can refer to, such as the initiator,
 * approver, operation, target object and its container, destination container, and added or
 * removed member; CommonParticipantTypes is obsolete in favor of these.
 */
using System;

namespace SybeTixServer.Workflow.Configuration
{
    public static class WorkflowSubject
    {
        public const String AddedMember = "AddedMember";
        public const String Approver = "Approver";
        public const String Initiator = "Initiator";
        public const String Operation = "Operation";
        public const String RemovedMember = "RemovedMember";
        public const String TargetObject = "TargetObject";
        public const String TargetObjectContainer = "TargetObjectContainer";
        public const String DestinationContainer = "DestinationContainer";
        public const String Supervisor = "Supervisor";
        public const String Reviewer = "Reviewer";
    }
}
