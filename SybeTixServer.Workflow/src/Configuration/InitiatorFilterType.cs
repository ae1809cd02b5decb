/*
 * String names for two initiator filter types: by security identifier or by application GUID.
 */
using System;

namespace SybeTixServer.Workflow.Configuration
{
    public static class InitiatorFilterType
    {
        public const String SecurityIdentifier = "SecurityIdentifier";
        public const String ApplicationGuid = "ApplicationGuid";
    }
}
