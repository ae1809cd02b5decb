using System.Management.Automation.Runspaces;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
	/// <summary>
	/// Builds the dependency-injection container around the given directory, so the resolved
	/// services share that directory.
	/// </summary>
	public interface IContainerBuilder
	{
		/// <summary>
		/// Creates a Unity dependency injection container
		/// </summary>
		IUnityContainer GetContainer(IDirectoryEx directory);
	}
}
