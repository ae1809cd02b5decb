using System.DirectoryServices;
using System.Security.AccessControl;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
    /// <summary>
    /// Provides basic access to DACL and SACL of an Active Directory object.
    /// </summary>
    public class SecurityDescriptor
    {
        private readonly ActiveDirectorySecurity _adSecurity;
        private readonly IOutputObjectBuilder _objectBuilder;

        public SecurityDescriptor(ActiveDirectorySecurity adSecurity, IOutputObjectBuilder objectBuilder)
        {
            _adSecurity = adSecurity;
            _objectBuilder = objectBuilder;
        }

        /// <summary>
        /// Gets the owner of the object
        /// </summary>
        public SecurityPrincipalObject Owner
        {
            get
            {
                // The owner is read as a SID so that the object builder can resolve it to a
                // principal.
                SecurityIdentifier sid = (SecurityIdentifier)_adSecurity.GetOwner(typeof(SecurityIdentifier));
                return (SecurityPrincipalObject)_objectBuilder.Build(sid);
            }
        }

        /// <summary>
        /// Gets a value indicating whether inheritable access control entries from parent of the object are protected
        /// </summary>
        public bool PermissionInheritanceLocked
        {
            get
            {
                return _adSecurity.AreAccessRulesProtected;
            }
        }

        /// <summary>
        /// Retrieves a string representation of the security descriptor, in SDDL (Security Descriptor Definition Language) form
        /// </summary>
        public string GetSecurityDescriptorSddlForm(AccessControlSections controlSections)
        {
            return _adSecurity.GetSecurityDescriptorSddlForm(controlSections);
        }

        /// <summary>
        /// Retrieves a byte array that represents the security descriptor
        /// </summary>
        public byte[] GetSecurityDescriptorBinaryForm()
        {
            return _adSecurity.GetSecurityDescriptorBinaryForm();
        }

        /// <summary>
        /// Blocks inherited entries; when removePermissions is false, the inherited entries are
        /// kept as explicit copies, and when true they are dropped.
        /// </summary>
        public void LockPermissionInheritance(bool removePermissions)
        {
            // Changes only the in-memory descriptor; nothing here writes it back to the directory.
            _adSecurity.SetAccessRuleProtection(true, !removePermissions);
        }

        public void UnlockPermissionInheritance()
        {
            // Inherited entries flow again; the second argument has no effect when protection is
            // turned off.
            _adSecurity.SetAccessRuleProtection(false, false);
        }
    }
}
