/*
 * Exposes service configuration objects found through DNs that the root DSE publishes. The client
 * session and the request storage configuration are built lazily on first access: an object cache
 * is loaded for the DN and wrapped by the class factory. Each is then kept for the instance's
 * lifetime. The AT Links container DN is recomputed on every read.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration
{
	internal class ServiceConfiguration : IServiceConfiguration
	{
		public ServiceConfiguration(IObjectCacheBuilder cacheBuilder, IClassFactory classFactory, IRootDSE rootDSE)
		{
			this.cacheBuilder = cacheBuilder;
			this.classFactory = classFactory;
			this.rootDSE = rootDSE;
		}

		public string ATLinksContainerDN
		{
			// Example: a configuration DN of 'CN=Config,DC=x' yields 'CN=AT Links,CN=Config,DC=x'.
			get { return "CN=AT Links," + rootDSE.EdsaEDMConfigurationDN; }
		}

		/// <summary>
		/// This property is implemented explicitly, so it is reachable only through an
		/// IServiceConfiguration reference.
		/// </summary>
		IEdsClientSession IServiceConfiguration.ClientSession
		{
			get
			{
				if (this.clientSession == null)
				{
					IObjectCache cache = this.cacheBuilder.FromDN(this.rootDSE.EdsaClientSessionDN);
					this.clientSession = this.classFactory.GetEdsClientSession(cache);
				}
				return this.clientSession;
			}
		}
		public IEdsRequestStorageConfiguration RequestStorageConfiguration
		{
			get
			{
				if (this.requestStorageConfiguration == null)
				{
					String dn = this.rootDSE.EdsvaRequestStorageConfigurationDN;
					IObjectCache cache = this.cacheBuilder.FromDN(dn);
					this.requestStorageConfiguration = this.classFactory.GetEdsRequestStorageConfiguration(cache);
				}
				return this.requestStorageConfiguration;
			}
		}

		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IClassFactory classFactory;
		private readonly IRootDSE rootDSE;

		private IEdsClientSession clientSession;
		private IEdsRequestStorageConfiguration requestStorageConfiguration;
	}
}
