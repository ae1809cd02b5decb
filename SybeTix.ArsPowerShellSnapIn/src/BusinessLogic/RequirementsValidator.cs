/*
 * Checks that the connected directory meets a cmdlet's requirements and throws
 * RequirementViolationException when it does not. Each method returns normally on success, so a
 * caller can call several checks in a row before doing its work. The server type comes from
 * IDirectory; for Active Directory Domain Services, the domain controller's operation mode comes
 * from IDirectoryInfo.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class RequirementsValidator : IRequirementsValidator
    {
        private readonly IDirectory _directory;

        private readonly IDirectoryInfo _directoryInfo;

        public RequirementsValidator(IDirectory directory, IDirectoryInfo directoryInfo)
        {
            _directory = directory;
            _directoryInfo = directoryInfo;
        }

        public void ActiveRolesServer()
        {
            if (_directory.ServerType != ServerType.ActiveRoles)
            {
                throw new RequirementViolationException(StringTable.E_THIS_CMDLET_REQUIRES_ACTIVE_ROLES);
            }
        }

        /// <summary>
        /// AD LDS always fails this check, and AD DS fails below Windows 2008 domain mode. Any
        /// other server type, ActiveRoles included, passes, because neither condition sets the
        /// flag.
        /// </summary>
        public void Windows2008AdMode()
        {
            bool throwException = false;

            if (_directory.ServerType == ServerType.ActiveDirectoryLightweightDirectoryService)
            {
                throwException = true;
            }

            if (_directory.ServerType == ServerType.ActiveDirectoryDomainServices
                && _directoryInfo.DcOperationMode < OperationMode.Windows2008DomainMode)
            {
                throwException = true;
            }

            if (throwException)
            {
                throw new RequirementViolationException(StringTable.E_THIS_CMDLET_REQUIRES_WIN2008_AD_MODE);
            }
        }

        /// <summary>
        /// Only AD DS is checked here. Every other server type returns at once, whatever its mode.
        /// </summary>
        public void Windows2003OrLater(string feature)
        {
            if (_directory.ServerType != ServerType.ActiveDirectoryDomainServices)
            {
                return;
            }

            if (_directoryInfo.DcOperationMode < OperationMode.Windows2003DomainMode)
            {
                // The caller's feature name is inserted into the message, so the error says which
                // feature needs AD 2003 or later.
                throw new RequirementViolationException(string.Format(StringTable.E_FEATURE_REQUIRES_AD2003_OR_LATER, feature));
            }
        }

        public void NoActiveRoles()
        {
            if (_directory.ServerType == ServerType.ActiveRoles)
            {
                throw new RequirementViolationException(string.Format(StringTable.E_THIS_CMDLET_DOESNT_SUPPORT_ARS));
            }
        }
    }
}
