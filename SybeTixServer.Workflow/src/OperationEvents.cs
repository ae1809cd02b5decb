/*
 * Event names for an operation's outcome (completed, denied or failed), each value matching its
 * name.
 */
using System;

namespace SybeTixServer.Workflow
{
    public static class OperationEvents
    {
        public const String OperationCompleted = "OperationCompleted";
        public const String OperationDenied = "OperationDenied";
        public const String OperationFailed = "OperationFailed";
    }
}
