/*
 * Picks the directory info implementation that matches the server type of the resolved IDirectory.
 * Ad, Ars and AdamInstance each map to their own class, resolved from the same service locator.
 * Any other server type throws ArgumentException.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class DirectoryInfoFactory : IDirectoryInfoFactory
	{
		public IDirectoryInfo Create(IServiceLocator serviceLocator)
		{
			IDirectory directory = serviceLocator.Resolve<IDirectory>();
			switch (directory.ServerType)
			{
				case DirectoryAccess.ServerType.Ad:
					return serviceLocator.Resolve<AdDirectoryInfo>();

				case DirectoryAccess.ServerType.Ars:
					return serviceLocator.Resolve<ArsDirectoryInfo>();

				case DirectoryAccess.ServerType.AdamInstance:
					return serviceLocator.Resolve<AdamDirectoryInfo>();
			}

			throw new ArgumentException("Unknown directory.ServerType", "directory");
		}
	}
}
