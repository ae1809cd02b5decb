/*
 * Guards cmdlets and parameters against unsupported directory servers: each method reads the
 * server type, and where needed the domain controller operation mode, and throws
 * RequirementViolationException with a StringTable message when the requirement fails; otherwise
 * it returns without effect.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class RequirementsValidator : IRequirementsValidator
    {
        readonly IDirectory _directory;
        readonly IDirectoryInfo _directoryInfo;

        public RequirementsValidator(IDirectory directory, IDirectoryInfo directoryInfo)
        {
            _directory = directory;
            _directoryInfo = directoryInfo;
        }
        public void ActiveRolesServer()
        {
            if (_directory.ServerType != ServerType.ActiveRoles)
                throw new RequirementViolationException(StringTable.E_THIS_CMDLET_REQUIRES_ACTIVE_ROLES);
        }

        /// <summary>
        /// Passes for Active Roles, fails for Application Directory, and fails for Active Directory
        /// only when its operation mode is below Windows2008.
        /// </summary>
        public void Windows2008AdMode()
        {
            bool isRequirementViolation = false;
            if (_directory.ServerType == ServerType.ApplicationDirectory)
            {
                isRequirementViolation = true;
            }

            if (_directory.ServerType == ServerType.ActiveDirectory && _directoryInfo.DcOperationMode < AdOperationMode.Windows2008)
            {
                isRequirementViolation = true;
            }

            if (isRequirementViolation)
                throw new RequirementViolationException(StringTable.E_THIS_CMDLET_REQUIRES_WIN2008_AD_MODE);
		}

		/// <summary>
		/// Only Active Directory is checked; other server types return at once, and the feature
		/// name is formatted into the message.
		/// </summary>
		public void Windows2003OrLater(string feature)
		{
			if (_directory.ServerType != ServerType.ActiveDirectory) return;
            if (_directoryInfo.DcOperationMode < AdOperationMode.Windows2003)
                throw new RequirementViolationException(string.Format(StringTable.E_FEATURE_REQUIRES_AD2003_OR_LATER, feature));
		}

        public void NoActiveRoles()
        {
            if (_directory.ServerType == ServerType.ActiveRoles)     
                   throw new RequirementViolationException(string.Format(
                        StringTable.E_THIS_CMDLET_DOESNT_SUPPORT_ARS));
        }
        
	    /// <summary>
	    /// Same check as the parameterless overload, but the message names the parameter id.
	    /// </summary>
	    public void ActiveRolesServer(ParameterId id)
		{
			if (_directory.ServerType != ServerType.ActiveRoles)
				throw new RequirementViolationException(string.Format(StringTable.E_PARAMETER_REQUIRES_ARS, id));
		}
    }
}
