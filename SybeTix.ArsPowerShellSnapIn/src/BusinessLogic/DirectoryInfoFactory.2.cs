/*
 * Picks the directory info implementation that matches the server type of the IDirectory resolved
 * from the service locator. The concrete Ad, Ars or Adam type is resolved from that same locator.
 */
using System;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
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
				case ServerType.Ad:
					return serviceLocator.Resolve<AdDirectoryInfo>();
				case ServerType.Ars:
					return serviceLocator.Resolve<ArsDirectoryInfo>();
				case ServerType.Adam:
					return serviceLocator.Resolve<AdamDirectoryInfo>();
				default:
					// Any other ServerType value throws ArgumentException rather than returning
					// null.
					throw new ArgumentException("Unknown directory.ServerType", "directory");
			}
		}
	}
}
