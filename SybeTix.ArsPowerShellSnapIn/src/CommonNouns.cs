/*
 * String constants, each a short noun such as GroupMember or PasswordSettingsObject. A constant's
 * name does not always match its text, so search by the value when tracing where a noun is used.
 */
namespace SybeTix.ArsPowerShellSnapIn
{
    public class CommonNouns
    {
        public const string AttributeValue = "AttributeValue";
        public const string Computer = "Computer";
        public const string Group = "Group";
        public const string GroupMember = "GroupMember";
        /// <summary>
        /// ManagedResource holds the text ManagedObject.
        /// </summary>
        public const string ManagedResource = "ManagedObject";
        public const string MemberOf = "MemberOf";
        public const string ObjectAttributes = "ObjectAttributes";
        /// <summary>
        /// AdObject and AdDeletedObject hold Object and DeletedObject, without the Ad prefix.
        /// </summary>
        public const string AdObject = "Object";
        public const string AdDeletedObject = "DeletedObject";
        public const string Service = "Service";
        public const string User = "User";
        public const string RootDSE = "RootDSE";
        public const string PasswordSettingsObject = "PasswordSettingsObject";
        /// <summary>
        /// PsoAppliesTo holds the full text PasswordSettingsObjectAppliesTo.
        /// </summary>
        public const string PsoAppliesTo = "PasswordSettingsObjectAppliesTo";

        public const string PSSnapinSettings = "PSSnapinSettings";
        public const string Permission = "Permission";

        public const string ObjectSecurity = "ObjectSecurity";
        public const string AccessTemplate = "AccessTemplate";
        /// <summary>
        /// ATLink holds AccessTemplateLink.
        /// </summary>
        public const string ATLink = "AccessTemplateLink";

        /// <summary>
        /// OperationHistory holds just Operation.
        /// </summary>
        public const string OperationHistory = "Operation";
        public const string LastOperation = "LastOperation";
        public const string ApprovalTask = "ApprovalTask";
        public const string WorkflowInstance = "WorkflowInstance";

        /// <summary>
        /// Log and LogStatus hold text with a DiagnosticLog prefix.
        /// </summary>
        public const string Log = "DiagnosticLog";
        public const string LogStatus = "DiagnosticLogStatus";
        public const string WorkflowDefinition = "WorkflowDefinition";

        public const string Certificate = "Certificate";
        public const string CertificateRevocationList = "CertificateRevocationList";
        public const string LocalCertificateStore = "LocalCertificateStore";
        public const string PrivateKey = "PrivateKey";

        public const string ProgressPolicy = "ProgressPolicy";
        public const string InactiveAccountsPolicy = "InactiveAccountsPolicy";
        public const string ProxyAddress = "ProxyAddress";
        public const string EmailAddressPolicy = "EmailAddressPolicy";
    }
}
