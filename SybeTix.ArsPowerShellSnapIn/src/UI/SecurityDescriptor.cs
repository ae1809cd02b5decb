/*
 * Wraps an ActiveDirectorySecurity object for output. The owner is returned as a built principal
 * object instead of a raw SID. SDDL and binary export pass straight through. Two methods turn the
 * protection of inherited permissions on or off.
 */
using System.Security.AccessControl;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using ActiveAuth = System.DirectoryServices.ActiveDirectorySecurity;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	public class SecurityDescriptor
	{
		private readonly ActiveAuth _adSecurity;
		private readonly IOutputObjectBuilder _objectBuilder;

		public SecurityDescriptor(ActiveAuth adSecurity, IOutputObjectBuilder objectBuilder)
		{
			_adSecurity = adSecurity;
			_objectBuilder = objectBuilder;
		}

		public SecurityPrincipalObject Owner
		{
			get
			{
				// The owner is read as a SecurityIdentifier and turned into an output object by
				// the builder. If the builder returns another type, the cast throws
				// InvalidCastException.
				SecurityIdentifier securityIdentifier = (SecurityIdentifier)_adSecurity.GetOwner(typeof(SecurityIdentifier));
				return (SecurityPrincipalObject)_objectBuilder.Build(securityIdentifier);
			}
		}

		public string GetSecurityDescriptorSddlForm(AccessControlSections controlSections)
		{
			return _adSecurity.GetSecurityDescriptorSddlForm(controlSections);
		}

		public byte[] GetSecurityDescriptorBinaryForm()
		{
			return _adSecurity.GetSecurityDescriptorBinaryForm();
		}

		public void LockPermissionInheritance(bool removePermissions)
		{
			// Protects the descriptor from inheritance. The second argument keeps inherited rules
			// as explicit copies, so removePermissions false keeps them and true drops them.
			_adSecurity.SetAccessRuleProtection(true, !removePermissions);
		}
		
		public void UnlockPermissionInheritance()
		{
			// Turns protection off so inheritance flows again. The second argument is ignored when
			// protection is false.
			_adSecurity.SetAccessRuleProtection(false, false);
		}
	}
}
