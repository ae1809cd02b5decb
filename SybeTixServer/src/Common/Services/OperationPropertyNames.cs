/*
 * String names of operation properties, each equal to its own member name. They are static fields
 * rather than const, so every use reads the field's current value at run time.
 */
namespace SybeTixServer.Common.Services {
    public static class OperationPropertyNames {
        public static string AttrValue = "AttrValue";
        public static string Created = "Created";
        public static string InitiatorGuid = "InitiatorGuid";
        public static string InitiatorSid = "InitiatorSid";
        public static string LinkTargetGuids = "LinkTargetGuids";
        public static string Modified = "Modified";
        public static string OperationID = "OperationID";
        public static string OperationStatus = "OperationStatus";
        public static string OperationTag = "OperationTag";
        public static string OperationType = "OperationType";
        public static string TargetClass = "TargetClass";
        public static string TargetDN = "TargetDN";
        public static string TargetGuid = "TargetGuid";
        public static string TaskCount = "TaskCount";
        public static string ServerGuid = "ServerGuid";
    }
}
