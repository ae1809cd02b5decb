using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace SybeTix.ArsPowerShellSnapIn
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    internal class StringTable
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal StringTable()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("SybeTix.ArsPowerShellSnapIn.StringTable", typeof(StringTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string key)
        {
            return ResourceManager.GetString(key, resourceCulture);
        }

        internal static string AccountExpiresAfterHelpMessage { get { return Get("AccountExpiresAfterHelpMessage"); } }
        internal static string AccountExpiresAt { get { return Get("AccountExpiresAt"); } }
        internal static string AccountExpiresBeforeHelpMessage { get { return Get("AccountExpiresBeforeHelpMessage"); } }
        internal static string AccountIsExpired { get { return Get("AccountIsExpired"); } }
        internal static string AccountNeverExpires { get { return Get("AccountNeverExpires"); } }
        internal static string AccountNeverExpiresHelpMessage { get { return Get("AccountNeverExpiresHelpMessage"); } }
        internal static string E_ACCOUNT_EXPIRES_INVALID_RANGE { get { return Get("E_ACCOUNT_EXPIRES_INVALID_RANGE"); } }
        internal static string E_ACCOUNT_EXPIRES_MUTUAL_EXCLUSIVE { get { return Get("E_ACCOUNT_EXPIRES_MUTUAL_EXCLUSIVE"); } }
        internal static string E_AMBIGUOUS_IDENTITY { get { return Get("E_AMBIGUOUS_IDENTITY"); } }
        internal static string E_APPROVAL_TASK_ALREADY_APROVED { get { return Get("E_APPROVAL_TASK_ALREADY_APROVED"); } }
        internal static string E_APPROVAL_TASK_ALREADY_REJECTED { get { return Get("E_APPROVAL_TASK_ALREADY_REJECTED"); } }
        internal static string E_ATTRIBUTE_NOT_FOUND { get { return Get("E_ATTRIBUTE_NOT_FOUND"); } }
        internal static string E_CANNOT_CHANGE_GROUP_SCOPE_FROM_DOMAIN_LOCAL_TO_GLOBAL { get { return Get("E_CANNOT_CHANGE_GROUP_SCOPE_FROM_DOMAIN_LOCAL_TO_GLOBAL"); } }
        internal static string E_CANNOT_CHANGE_GROUP_SCOPE_FROM_GLOBAL_TO_DOMAIN_LOCAL { get { return Get("E_CANNOT_CHANGE_GROUP_SCOPE_FROM_GLOBAL_TO_DOMAIN_LOCAL"); } }
        internal static string E_CANT_RESOLVE_GUID { get { return Get("E_CANT_RESOLVE_GUID"); } }
        internal static string E_CANT_RESOLVE_OBJECT { get { return Get("E_CANT_RESOLVE_OBJECT"); } }
        internal static string E_CANT_RESOLVE_SID { get { return Get("E_CANT_RESOLVE_SID"); } }
        internal static string E_CLASS_NOT_FOUND { get { return Get("E_CLASS_NOT_FOUND"); } }
        internal static string E_FEATURE_REQUIRES_AD2003_OR_LATER { get { return Get("E_FEATURE_REQUIRES_AD2003_OR_LATER"); } }
        internal static string E_INVALID_TASK_FOR_APPROVE_REJECT { get { return Get("E_INVALID_TASK_FOR_APPROVE_REJECT"); } }
        internal static string E_LAST_KNOWN_PARENT_WITHOUT_TOMBSTONE { get { return Get("E_LAST_KNOWN_PARENT_WITHOUT_TOMBSTONE"); } }
        internal static string E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE { get { return Get("E_PARAMETER_DATES_MUTUALLY_EXCLUSIVE"); } }
        internal static string E_PARAMETER_START_DATE_GREATER_THEN_END_DATE { get { return Get("E_PARAMETER_START_DATE_GREATER_THEN_END_DATE"); } }
        internal static string E_SIZE_LIMIT_SHOULD_NOT_BE_LESSER_THEN_ZERO { get { return Get("E_SIZE_LIMIT_SHOULD_NOT_BE_LESSER_THEN_ZERO"); } }
        internal static string E_TASK_NOT_FOUND { get { return Get("E_TASK_NOT_FOUND"); } }
        internal static string E_THIS_CMDLET_DOESNT_SUPPORT_ARS { get { return Get("E_THIS_CMDLET_DOESNT_SUPPORT_ARS"); } }
        internal static string E_THIS_CMDLET_REQUIRES_ACTIVE_ROLES { get { return Get("E_THIS_CMDLET_REQUIRES_ACTIVE_ROLES"); } }
        internal static string E_THIS_CMDLET_REQUIRES_WIN2008_AD_MODE { get { return Get("E_THIS_CMDLET_REQUIRES_WIN2008_AD_MODE"); } }
        internal static string PasswordExpiresAt { get { return Get("PasswordExpiresAt"); } }
        internal static string PasswordIsExpired { get { return Get("PasswordIsExpired"); } }
        internal static string PasswordIsNotSet { get { return Get("PasswordIsNotSet"); } }
        internal static string PasswordNeverExpires { get { return Get("PasswordNeverExpires"); } }
        internal static string ShouldProcessCaption { get { return Get("ShouldProcessCaption"); } }
        internal static string ShouldProcessWarningForCreation { get { return Get("ShouldProcessWarningForCreation"); } }
        internal static string ShouldProcessWarningForMove { get { return Get("ShouldProcessWarningForMove"); } }
        internal static string ShouldProcessWarningForRename { get { return Get("ShouldProcessWarningForRename"); } }
        internal static string UserMustChangePasswordAtNextLogon { get { return Get("UserMustChangePasswordAtNextLogon"); } }
        internal static string VerboseObjectWasDeleted { get { return Get("VerboseObjectWasDeleted"); } }
        internal static string WarningMoreDataAvailable { get { return Get("WarningMoreDataAvailable"); } }
        internal static string WarningOperationWasSubmittedForApproval { get { return Get("WarningOperationWasSubmittedForApproval"); } }
        internal static string E_CANNOT_RESTORE_NOT_DELETED_OBJECT { get { return Get("E_CANNOT_RESTORE_NOT_DELETED_OBJECT"); } }
        internal static string E_CANNOT_RESTORE_RECYCLED_OBJECT { get { return Get("E_CANNOT_RESTORE_RECYCLED_OBJECT"); } }
        internal static string E_ILLEGAL_MODIFY_OPERATION { get { return Get("E_ILLEGAL_MODIFY_OPERATION"); } }
        internal static string E_INVALID_TARGET_OBJECT_CLASS { get { return Get("E_INVALID_TARGET_OBJECT_CLASS"); } }
        internal static string E_NO_LAST_KNOWN_PARENT { get { return Get("E_NO_LAST_KNOWN_PARENT"); } }
        internal static string E_NO_PRIMARY_PROXY_ADDRESS { get { return Get("E_NO_PRIMARY_PROXY_ADDRESS"); } }
        internal static string E_PARAMETER_REQUIRES_ARS { get { return Get("E_PARAMETER_REQUIRES_ARS"); } }
        internal static string ErrorForestDNShouldBeSpecifiedInProxyMode { get { return Get("ErrorForestDNShouldBeSpecifiedInProxyMode"); } }
        internal static string ShouldProcessWarningForModification { get { return Get("ShouldProcessWarningForModification"); } }
        internal static string ShouldProcessWarningForRestore { get { return Get("ShouldProcessWarningForRestore"); } }
        internal static string ShouldProcessWarningPublishCRL { get { return Get("ShouldProcessWarningPublishCRL"); } }
        internal static string ShouldProcessWarningPublishCertificate { get { return Get("ShouldProcessWarningPublishCertificate"); } }
        internal static string ShouldProcessWarningUnpublishCRL { get { return Get("ShouldProcessWarningUnpublishCRL"); } }
        internal static string ShouldProcessWarningUnpublishCertificate { get { return Get("ShouldProcessWarningUnpublishCertificate"); } }
        internal static string W_ADD_USER_PROTECTED_CERT_TO_MACHINE_STORE { get { return Get("W_ADD_USER_PROTECTED_CERT_TO_MACHINE_STORE"); } }
        internal static string W_EXPORT_PFX_NO_PASSWORD { get { return Get("W_EXPORT_PFX_NO_PASSWORD"); } }
        internal static string WarningAddCRL { get { return Get("WarningAddCRL"); } }
        internal static string WarningAddCertificate { get { return Get("WarningAddCertificate"); } }
        internal static string WarningChangeProxyAddresses { get { return Get("WarningChangeProxyAddresses"); } }
        internal static string WarningConnectionIgnored { get { return Get("WarningConnectionIgnored"); } }
        internal static string WarningCreateLocalCertificateStore { get { return Get("WarningCreateLocalCertificateStore"); } }
        internal static string WarningCredentialIgnored { get { return Get("WarningCredentialIgnored"); } }
        internal static string WarningDeleteLocalCertificateStore { get { return Get("WarningDeleteLocalCertificateStore"); } }
        internal static string WarningNotCACertificate { get { return Get("WarningNotCACertificate"); } }
        internal static string WarningRemoveCRL { get { return Get("WarningRemoveCRL"); } }
        internal static string WarningRemoveCertificate { get { return Get("WarningRemoveCertificate"); } }
        internal static string WarningRemovePrivateKey { get { return Get("WarningRemovePrivateKey"); } }
    }
}
