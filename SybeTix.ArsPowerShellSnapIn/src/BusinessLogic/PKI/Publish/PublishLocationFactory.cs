/*
 * Builds the IPublishLocation for a CA container type. The configuration naming context comes from
 * config.ForestDN on a virtual schema proxy server and from directoryInfo otherwise. The container
 * DN is formed under CN=Public Key Services,CN=Services. NTAuthCA gets a
 * CertificateAuthorityLocation that writes to that single object. Every other known type gets a
 * ContainerLocation, which keeps one CA object per subject inside the container.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish
{
	internal class PublishLocationFactory : IPublishLocationFactory
	{
		private readonly IPublishHelper helper;
		private readonly IDirectory directory;
		private readonly IDirectoryInfo directoryInfo;

		public PublishLocationFactory(IPublishHelper helper, IDirectory directory, IDirectoryInfo directoryInfo)
		{
			this.helper = helper;
			this.directoryInfo = directoryInfo;
			this.directory = directory;
		}

		public IPublishLocation GetLocation(CAContainerType caContainerType, IPublishConfig config)
		{
			// In proxy mode the configuration context can't be taken from directoryInfo, so
			// ForestDN must be given.
			if (directory.ServerType == ServerType.VirtualSchemaProxyServer && string.IsNullOrEmpty(config.ForestDN))
				throw new Exception(StringTable.ErrorForestDNShouldBeSpecifiedInProxyMode);

			var configNC = directory.ServerType == ServerType.VirtualSchemaProxyServer
								? "CN=Configuration," + config.ForestDN
								: directoryInfo.ConfigurationNamingContext;

			var pki = "CN=Public Key Services,CN=Services," + configNC;

			// For example, RootCA with configNC "CN=Configuration,DC=x" gives "CN=Certification
			// Authorities,CN=Public Key Services,CN=Services,CN=Configuration,DC=x".
			var containerDN = "CN=" + GetContainerName(caContainerType) + "," + pki;

			if (caContainerType == CAContainerType.NTAuthCA)
				return new CertificateAuthorityLocation(containerDN, config, helper);
			return new ContainerLocation(containerDN, config, helper);
		}

		private static string GetContainerName(CAContainerType containerType)
		{
			switch (containerType)
			{
				case CAContainerType.NTAuthCA:
					return "NTAuthCertificates";
				case CAContainerType.RootCA:
					return "Certification Authorities";
				case CAContainerType.SubCA:
					return "AIA";
				// Any value other than these three throws, so GetLocation fails before it builds
				// any location.
				default:
					throw new ArgumentException("containerType");
			}
		}
	}
}
