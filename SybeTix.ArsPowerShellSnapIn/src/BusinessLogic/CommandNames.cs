/*
 * Dotted command-name strings, mostly noun then verb, such as Object.MemberOf.Get.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public static class CommandNames
    {
        public const string OperationSearch = "Operation.Search";
        /// <summary>
        /// Here the text puts Last after the verb: Operation.Get.Last.
        /// </summary>
        public const string GetLastOperation = "Operation.Get.Last";
        public const string TaskSearch = "Task.Search";
        public const string TaskAction = "Task.Action";

        public const string GetObject = "Object.Get";
        public const string GetGroupMember = "Group.Member.Get";
        public const string GetMemberOf = "Object.MemberOf.Get";
        public const string GetPsoAppliesTo = "PasswordSettingsObject.AppliesTo.Get";
        public const string SetObject = "Object.Set";
        /// <summary>
        /// NewObject's text uses Create, not New, so search by the text when tracing it.
        /// </summary>
        public const string NewObject = "Object.Create";
        public const string GetManagedObject = "Object.ManagedObject.Get";
        public const string RestoreObject = "Object.Restore";
    }
}
