/*
 * Extension methods that shorten registration calls in the container configuration: per-container
 * singletons, optional interface interception and static factory registration. With its flag
 * false, each interception-aware method only registers. With it true, it also sets an
 * InterfaceInterceptor for the interface, which needs the Interception extension already added.
 */
using System;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.InterceptionExtension;
using Microsoft.Practices.Unity.StaticFactory;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.Logging;

namespace SybeTix.ArsPowerShellSnapIn.Configuration
{
	public static class UnityExtension
	{
		/// <summary>
		/// Register type as a singleton
		/// </summary>
		/// <typeparam name="T">Type to register</typeparam>
		/// <param name="container"></param>
		public static IUnityContainer RegisterSingleton<T>(this IUnityContainer container)
		{
			// ContainerControlledLifetimeManager keeps one instance per container, created on
			// first resolve and reused afterwards.
			return container.RegisterType<T>(new ContainerControlledLifetimeManager());
		}

		public static IUnityContainer RegisterSingleton<TFrom, TTo>(this IUnityContainer container, bool enableInterception)
			where TTo : TFrom
		{
			// The interceptor is set per TFrom, so it covers every registration of that interface,
			// named or not; InterfaceInterceptor proxies only interfaces, so TFrom must be one
			// when the flag is true.
			if (enableInterception)
			{
				container.Configure<Interception>()
					.SetDefaultInterceptorFor<TFrom>(new InterfaceInterceptor());
			}
			return container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
		}

		public static IUnityContainer RegisterSingleton<TFrom, TTo>(this IUnityContainer container, string name, bool enableInterception)
			where TTo : TFrom
		{
			if (enableInterception)
			{
				container.Configure<Interception>()
					.SetDefaultInterceptorFor<TFrom>(new InterfaceInterceptor());
			}
			return container.RegisterType<TFrom, TTo>(name, new ContainerControlledLifetimeManager());
		}

		public static IUnityContainer RegisterSingleton<TFrom, TTo>(this IUnityContainer container, string name, bool enableInterception, params InjectionMember[] injectionMembers)
			where TTo : TFrom
		{
			if (enableInterception)
			{
				container.Configure<Interception>()
					.SetDefaultInterceptorFor<TFrom>(new InterfaceInterceptor());
			}
			return container.RegisterType<TFrom, TTo>(name, new ContainerControlledLifetimeManager(), injectionMembers);
		}

		/// <summary>
		/// Needs StaticFactoryExtension in the container; factoryFunc is called with the container
		/// whenever TTypeToBuild is resolved.
		/// </summary>
		public static IUnityContainer RegisterFactory<TTypeToBuild>(
			this IUnityContainer container, Func<IUnityContainer, Object> factoryFunc)
		{
			container.Configure<StaticFactoryExtension>()
				.RegisterFactory<TTypeToBuild>(factoryFunc);
			return container;
		}

		/// <summary>
		/// Covers objects added with RegisterInstance, which the singleton helpers do not handle;
		/// false leaves the container unchanged.
		/// </summary>
		public static IUnityContainer SetInterception<TType>(this IUnityContainer container, bool enable)
		{
			if (enable)
			{
				container.Configure<Interception>()
					.SetDefaultInterceptorFor<TType>(new InterfaceInterceptor());
			}

			return container;
		}
	} //UnityExtension
} //namespace SybeTix.ArsPowerShellSnapIn.Configuration
