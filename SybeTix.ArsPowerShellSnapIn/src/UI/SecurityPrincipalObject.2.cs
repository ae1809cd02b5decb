/*
 * Wraps a directory security principal for PowerShell output and exposes its account names by
 * reading the inherited SecurityPrincipal member; the foreign-principal subclass reports its NT
 * account name as its Name.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	// This class encloses a security principal retrieved from Active Directory.
	public class SecurityPrincipalObject : ArsDirectoryObject
	{
		public SecurityPrincipalObject(IObjectCache objectCache, IObjectCache domainCache,
			IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
			: base(objectCache, domainCache, classFactory, objectBuilder)
		{
		}

		public string NTAccountName
		{
			get { return SecurityPrincipal.NTAccountName; }
		}

		/// <summary>
		/// Both accessors pass straight through to LogonName, so assigning this property changes
		/// the wrapped principal's logon name.
		/// </summary>
		public string SamAccountName
		{
			get { return SecurityPrincipal.LogonName; }
			set { SecurityPrincipal.LogonName = value; }
		}

		/// <summary>
		/// Shows the principal by its NT account name when printed as text.
		/// </summary>
		public override string ToString()
		{
			return NTAccountName;
		}
	}

	// This class encloses a foreign security principal retrieved from Active Directory.
	public class ForeignSecurityPrincipalObject : SecurityPrincipalObject
	{
		public ForeignSecurityPrincipalObject(IObjectCache objectCache,
			IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
			: base(objectCache, domainCache, classFactory, objectBuilder)
		{
		}

		/// <summary>
		/// The NT account name replaces the base Name, and this override defines no setter.
		/// </summary>
		public override string Name
		{
			get { return NTAccountName; }
		}
	}
}
