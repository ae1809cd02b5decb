/*
 * Picks a lookup implementation for the connected directory. It resolves the IDirectory from the
 * locator, then returns AdamLookup for ADAM servers and ObjectLookup for every other server type.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
	public class LookupFactory : ILookupFactory
	{
		#region ILookupFactory Members

		public ILookup Create(IServiceLocator serviceLocator)
		{
			IDirectory directory = serviceLocator.Resolve<IDirectory>();

			ServerType serverType = directory.ServerType;

			if (serverType == ServerType.ADAM)
			{
				return serviceLocator.Resolve<AdamLookup>();
			}

			return serviceLocator.Resolve<ObjectLookup>();
		}

		#endregion
	}
}
