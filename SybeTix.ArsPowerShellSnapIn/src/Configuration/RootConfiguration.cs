/*
 * Builds a fresh Unity container for each cmdlet invocation, in four variants: directory only,
 * certificates only, certificates plus directory, and proxy addresses. Every variant first adds
 * the Interception extension, then asks ConfigureLogPolicy whether a logger exists for this
 * session. The returned flag goes to every RegisterSingleton and SetInterception call, so services
 * get interface proxies that feed LoggingInterceptor only while logging is on. Caller-owned
 * objects such as the command runtime and session state are registered as instances, and services
 * as per-container singletons. The TCommand variants end by mapping ICommandService to the
 * concrete command type.
 */
using System;
using System.Management.Automation;
using System.Reflection;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
using Microsoft.Practices.Unity.StaticFactory;
using NLog;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Publish;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI.Store;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Logging;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using LogManager = SybeTix.ArsPowerShellSnapIn.Logging.LogManager;

namespace SybeTix.ArsPowerShellSnapIn.Configuration
{
	/// <summary>
	/// Root container configuration for all cmdlets
	/// </summary>
	internal static class RootConfiguration
	{
		/// <summary>
		/// Installs a policy whose matching rule selects members of types from this assembly and
		/// routes them through one shared LoggingInterceptor; the policy fires only for types that
		/// also received a default interceptor, which the registration helpers add when this method
		/// returned true.
		/// </summary>
		private static bool ConfigureLogPolicy(IUnityContainer container, SessionState sessionState, InvocationInfo invocation)
		{
			Logger logger = LogManager.GetLogger(sessionState, invocation);
			// A null logger means neither the session nor the registry enables logging, so no
			// policy is added and the caller registers everything without proxies.
			if (logger == null)
			{
				//logging disabled
				return false;
			}

			// Configure<Interception> needs the Interception extension already in the container,
			// which is why every Get...Config method adds it before calling here.
			container.Configure<Interception>()
				.AddPolicy("Logging policy")
				.AddMatchingRule(new AssemblyMatchingRule(Assembly.GetExecutingAssembly()))
				.AddCallHandler(new LoggingInterceptor(logger));

			return true;
		}

		private static void ConfigureCertificateManagement(IUnityContainer container, bool enableInterception)
		{
		    if (container == null)
		    {
		        throw new ArgumentNullException("container");
		    }

			// All certificate, store and publish services are singletons, so within one container
			// each interface resolves to a single shared instance.
			container.RegisterSingleton<ICertificateConfigurationService, CertificateConfigurationService>(enableInterception);
			container.RegisterSingleton<ICertificateFilteringService, CertificateFilteringService>(enableInterception);
			container.RegisterSingleton<ICertificateHelperService, CertificateHelperService>(enableInterception);
			container.RegisterSingleton<ICertificateInteropService, CertificateInteropService>(enableInterception);
			container.RegisterSingleton<ICertificateStoreManager, CertificateStoreManager>(enableInterception);

			// store
			container.RegisterSingleton<ICertificateStoreFactory, StoreFactory>(enableInterception);
			container.RegisterSingleton<IADCertificateStoreHelpers, ADStoreHelpers>(enableInterception);

			// publish
			container.RegisterSingleton<ICertificatePublisher, CertificatePublisher>(enableInterception);
			container.RegisterSingleton<ICRLPublisher, CRLPublisher>(enableInterception);
			container.RegisterSingleton<IPublishLocationFactory, PublishLocationFactory>(enableInterception);

			container.RegisterSingleton<IPublishHelper, PublishHelper>(enableInterception);
		}

		/// <summary>
		/// Host and progress services that all four container variants register with the same
		/// interception flag.
		/// </summary>
		private static void ConfigureCommonServices(IUnityContainer container, bool enableInterception)
		{
		    container.RegisterSingleton<IHostServices, HostServicesImpl>(enableInterception);
			container.RegisterSingleton<IProgressTracker, ProgressTracker>(enableInterception);
		}
		
		
		/// <summary>
		/// Directory container: besides the caller's objects it pulls in the directory,
		/// management-history and command configurations, and registers no ICommandService itself.
		/// </summary>
		public static IUnityContainer GetDirectoryConfig(
			IDirectory directory, 
			ICommandRuntime commandRuntime, 
			IContainerBuilder containerBuilder, 
			SessionState sessionState,
			InvocationInfo invocation)
		{
			var container = new UnityContainer();
			// The static factory extension is what UnityExtension.RegisterFactory configures, so
			// it must be present before any factory registration.
			container.AddNewExtension<StaticFactoryExtension>();
			container.AddNewExtension<Interception>();

			//Enable logging if necessary
			bool enableInterception = ConfigureLogPolicy(container, sessionState, invocation);

			// The locator is built around the container being configured and then registered into
			// that same container, so resolved services can receive it.
			ServiceLocator serviceLocator = new ServiceLocator(container);

			// IDirectory gets false, so the supplied directory object never receives an interface
			// proxy from here even with logging on; SessionState, InvocationInfo and
			// IContainerBuilder get no interception setting at all.
			container.RegisterInstance<IServiceLocator>(serviceLocator)
				.SetInterception<IServiceLocator>(enableInterception)
				.RegisterInstance<IDirectory>(directory)
				.SetInterception<IDirectory>(false)
				.RegisterInstance<IContainerBuilder>(containerBuilder)
				.RegisterInstance<ICommandRuntime>(commandRuntime)
				.SetInterception<ICommandRuntime>(enableInterception)
				.RegisterInstance<SessionState>(sessionState)
				.RegisterInstance<InvocationInfo>(invocation)
				.RegisterSingleton<ISessionState, PSSessionState>(enableInterception)
				.RegisterSingleton<ISessionVariables, SessionVariables>(enableInterception)
				.RegisterSingleton<IProxyAddressConfigService, ProxyAddressConfigService>(enableInterception);

			// Each helper gets the same flag, so the whole container is either proxied for logging
			// or not.
			ConfigureCommonServices(container, enableInterception);
			DirectoryConfiguration.Configure(container, enableInterception);
			ManagementHistoryConfiguration.Configure(container, enableInterception);
			CommandsConfiguration.Configure(container, enableInterception);

			return container;
		}

		
		/// <summary>
		/// Certificate-only container: no directory, service locator, session state or invocation
		/// info is registered, so TCommand and the certificate services can depend only on what is
		/// registered here.
		/// </summary>
		public static IUnityContainer GetCertificateConfig<TCommand>(
			ICommandRuntime commandRuntime,			
			SessionState sessionState,
			InvocationInfo invocation)
			where TCommand : ICommandService
		{
			var container = new UnityContainer();
			container.AddNewExtension<Interception>();

			//Enable logging if necessary
			bool enableInterception = ConfigureLogPolicy(container, sessionState, invocation);

			container.RegisterInstance<ICommandRuntime>(commandRuntime)
				.SetInterception<ICommandRuntime>(enableInterception);

			ConfigureCommonServices(container, enableInterception);
			
			ConfigureCertificateManagement(container, enableInterception);

			// Resolving ICommandService yields the single TCommand instance, proxied when logging
			// is on.
			container.RegisterSingleton<ICommandService, TCommand>(enableInterception);

			return container;
		}

		/// <summary>
		/// Combines the directory registrations with certificate management; unlike
		/// GetDirectoryConfig it registers no InvocationInfo or proxy address config service and
		/// skips the management-history and command configurations.
		/// </summary>
		public static IUnityContainer GetCertificateAndDirectoryConfig<TCommand>(
			IDirectory directory,
			ICommandRuntime commandRuntime,
			IContainerBuilder containerBuilder,
			SessionState sessionState,
			InvocationInfo invocation)
			where TCommand : ICommandService
		{
			var container = new UnityContainer();
			container.AddNewExtension<Interception>();
			container.AddNewExtension<StaticFactoryExtension>();

			//Enable logging if necessary
			bool enableInterception = ConfigureLogPolicy(container, sessionState, invocation);

			ServiceLocator serviceLocator = new ServiceLocator(container);

			container.RegisterInstance<IServiceLocator>(serviceLocator)
				.SetInterception<IServiceLocator>(enableInterception)
				.RegisterInstance<IDirectory>(directory)
				.SetInterception<IDirectory>(false)
				.RegisterInstance<IContainerBuilder>(containerBuilder)
				.RegisterInstance<ICommandRuntime>(commandRuntime)
				.SetInterception<ICommandRuntime>(enableInterception)
				.RegisterInstance<SessionState>(sessionState)
				.RegisterSingleton<ISessionState, PSSessionState>(enableInterception)
				.RegisterSingleton<ISessionVariables, SessionVariables>(enableInterception);

			ConfigureCommonServices(container, enableInterception);
			DirectoryConfiguration.Configure(container, enableInterception);
			
			ConfigureCertificateManagement(container, enableInterception);
			
			container.RegisterSingleton<ICommandService, TCommand>(enableInterception);

			return container;
		}

		/// <summary>
		/// Proxy-address container: it registers the locator, runtime, session objects, tracker and
		/// config services, but no directory or certificate services.
		/// </summary>
		public static IUnityContainer GetProxyAddressesConfig<TCommand>(
			ICommandRuntime commandRuntime,
			SessionState sessionState,
			InvocationInfo invocation)
			where TCommand : ICommandService
		{
			var container = new UnityContainer();
			container.AddNewExtension<Interception>();
			container.AddNewExtension<StaticFactoryExtension>();

			bool enableInterception = ConfigureLogPolicy(container, sessionState, invocation);

			ConfigureCommonServices(container, enableInterception);

			ServiceLocator serviceLocator = new ServiceLocator(container);

			container.RegisterInstance<IServiceLocator>(serviceLocator)
				.SetInterception<IServiceLocator>(enableInterception)
				.RegisterInstance<ICommandRuntime>(commandRuntime)
				.SetInterception<ICommandRuntime>(enableInterception)
				.RegisterInstance<SessionState>(sessionState)
				.RegisterInstance<InvocationInfo>(invocation)
				.RegisterSingleton<ISessionState, PSSessionState>(enableInterception)
				.RegisterSingleton<ISessionVariables, SessionVariables>(enableInterception)
				.RegisterSingleton<IProxyAddressesTracker, ProxyAddressesTracker>(enableInterception)
				.RegisterSingleton<IProxyAddressConfigService, ProxyAddressConfigService>(enableInterception);
			
			container.RegisterSingleton<ICommandService, TCommand>(enableInterception);

			return container;
		}
	}
}
