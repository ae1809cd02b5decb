/*
 * Exposes a Unity container as an IServiceLocator. Resolve and both BuildUp forms forward straight
 * to the container, which creates or injects the objects.
 */
using System;

using Microsoft.Practices.Unity;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class ServiceLocator : IServiceLocator
	{
		private readonly IUnityContainer container;

		public ServiceLocator(IUnityContainer container)
		{
			this.container = container;
		}

		#region IServiceLocator Members

		public T Resolve<T>()
		{
			return container.Resolve<T>();
		}

		public T BuildUp<T>(T obj)
		{
			return container.BuildUp<T>(obj);
		}

		public object BuildUp(Type type, object obj)
		{
			return container.BuildUp(type, obj);
		}

		#endregion
	}
}
